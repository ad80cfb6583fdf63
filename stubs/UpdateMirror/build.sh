#!/bin/sh
# Stand-in for the update mirror's content (the folder the update FTP server serves), written for
# this project. Assembles into <outdir>: the list files, database scripts and dependency files of
# data/, one software package HOUpdates/SWUpdates/<padded version>.zip per release made from
# package/ (plus Shared/PackageVersion.txt naming the release, and the task programs' stand-ins
# Shared/HOCleanup.exe and Shared/ERPSSOIntegrator/ERPSSOIntegrator.exe compiled from TaskProgram.cs
# with mcs), and, when given, the built HOAutoUpdate2_PG.exe as HOUpdates/AutoUpdate/HOAutoUpdate2_PG.exe.
# Usage: sh build.sh <outdir> [path/to/HOAutoUpdate2_PG.exe]
set -e
here=$(cd "$(dirname "$0")" && pwd)
out=$1
mkdir -p "$out/HOUpdates/SWUpdates"
cp -R "$here/data/." "$out/"
# This dependency file sits under a bin folder, which the repository ignores, so it is written here.
mkdir -p "$out/HOUpdates/ThirdPartyLoose/WebUI/bin"
echo "Helper file for the web UI; skipped by the updater from 12.8.0 on." > "$out/HOUpdates/ThirdPartyLoose/WebUI/bin/webui-helper.txt"
# The full dependency set is not published on this mirror: its folder is there, empty.
mkdir -p "$out/HOUpdates/ThirdPartyFull"
package=$(mktemp -d)
cp -R "$here/package/." "$package/"
mkdir -p "$package/Shared/ERPSSOIntegrator"
mcs -nologo -out:"$package/Shared/HOCleanup.exe" "$here/TaskProgram.cs"
mcs -nologo -out:"$package/Shared/ERPSSOIntegrator/ERPSSOIntegrator.exe" "$here/TaskProgram.cs"
for version in 012008000 012009000 012010000 012011000
do
    python3 - "$package" "$out/HOUpdates/SWUpdates/$version.zip" "$version" <<'PY'
import os
import sys
import zipfile

source, target, version = sys.argv[1:4]
with zipfile.ZipFile(target, "w", zipfile.ZIP_DEFLATED) as package:
    for folder, _, files in os.walk(source):
        for name in sorted(files):
            path = os.path.join(folder, name)
            package.write(path, os.path.relpath(path, source))
    package.writestr("Shared/PackageVersion.txt", version + "\n")
PY
done
rm -rf "$package"
if [ -n "$2" ]
then
    cp "$2" "$out/HOUpdates/AutoUpdate/HOAutoUpdate2_PG.exe"
fi
