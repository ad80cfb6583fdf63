#!/bin/bash
# Starts the updater the way its launcher does ("HOAutoUpdate2_PG.exe HOAutoUpdate1"), from an
# installation folder laid out as AppContext.InstallPath expects: <install>/Shared holds the program,
# GinApps.Config, HOFTP.ini and psql.exe (Debian's psql). The sample database and the stand-in
# servers are started first (scripts/services.sh), and the host settings are made beside the
# installation. Without a DISPLAY it runs under Xvfb.
set -e
root=$(cd "$(dirname "$0")" && pwd)
install=${INSTALL_DIR:-/tmp/tordarix-install}
dotnet build "$root/src/HOAutoUpdate2_PG.csproj" -nologo -v q
bash "$root/scripts/services.sh" "$root/src/bin/Debug/net48/HOAutoUpdate2_PG.exe"
mkdir -p "$install/Shared"
cp -r "$root/src/bin/Debug/net48/." "$install/Shared/"
# Debian's /usr/bin/psql is a wrapper that goes by the name it is called with: link the binary itself.
ln -sf "$(ls -d /usr/lib/postgresql/*/bin/psql | sort -V | tail -1)" "$install/Shared/psql.exe"
cd "$install/Shared"
export MONO_IOMAP=all
# Host settings kept beside the installation: Mono's registry with what the prerequisite checks read
# on a supported Windows Server (scripts/HostRegistry.cs), and the state files of the IIS and Task
# Scheduler stand-ins.
export MONO_REGISTRY_PATH="$install/registry"
export WEB_ADMINISTRATION_STATE_FILE="$install/IIS/state.xml"
export TASKSCHEDULER_STORE="$install/TaskScheduler/tasks.txt"
mcs -nologo -out:"$install/HostRegistry.exe" "$root/scripts/HostRegistry.cs"
mono "$install/HostRegistry.exe"
if [ -z "$DISPLAY" ]
then
    exec xvfb-run -a -s "-screen 0 1280x1024x24" mono HOAutoUpdate2_PG.exe HOAutoUpdate1
fi
exec mono HOAutoUpdate2_PG.exe HOAutoUpdate1
