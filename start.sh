#!/usr/bin/env bash
# The start command: builds PHConnectionTest and the stand-ins, starts the stand-ins and runs the
# program under Mono on $DISPLAY; without a desktop: xvfb-run -a bash start.sh
set -euo pipefail
cd "$(dirname "$0")"
. stubs/standins.sh

dotnet build 001_PHTest/PHTest.csproj -c Release -nologo
build_native_standins 001_PHTest/bin/Release/net48
map_standin_hosts
start_standins
trap stop_standins EXIT

mono 001_PHTest/bin/Release/net48/PHTest.exe
