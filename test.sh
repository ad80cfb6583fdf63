#!/bin/bash
# Builds the program and its tests, starts the sample database and the stand-in servers
# (scripts/services.sh), and runs the tests under Xvfb. Ends with the line "N passed, N failed".
set -e
root=$(cd "$(dirname "$0")" && pwd)
cd "$root"
dotnet build tests/HOAutoUpdate2_PG.Tests/HOAutoUpdate2_PG.Tests.csproj -nologo -v q
bash scripts/services.sh "$root/src/bin/Debug/net48/HOAutoUpdate2_PG.exe"

state=/tmp/hoautoupdate-tests-state
rm -rf "$state" && mkdir -p "$state/registry"
export MONO_IOMAP=all
export MONO_REGISTRY_PATH="$state/registry"
export TASKSCHEDULER_STORE="$state/tasks.txt"
export WEB_ADMINISTRATION_STATE_FILE="$state/iis.xml"

cd tests/HOAutoUpdate2_PG.Tests/bin/Debug/net48
set +e
xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe HOAutoUpdate2_PG.Tests.dll -noappdomain -parallel none -xml "$state/results.xml"
status=$?
set -e
python3 - "$state/results.xml" <<'PY'
import sys, xml.etree.ElementTree as ET
a = ET.parse(sys.argv[1]).getroot().find("assembly")
total, failed = int(a.get("total")), int(a.get("failed")) + int(a.get("errors"))
print(f"{total - failed - int(a.get('skipped'))} passed, {failed} failed")
PY
exit $status
