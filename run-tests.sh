#!/usr/bin/env bash
# The test command: builds both parts, the library's example and the stand-ins, starts the
# stand-ins and runs the NUnit tests under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")"
. stubs/standins.sh

dotnet build tests/PHTest.Tests.csproj -c Release -nologo
dotnet build 002_PhoneHome/example/PhoneHomeExample.csproj -c Release -nologo
build_native_standins tests/bin/Release/net48
map_standin_hosts
start_standins
trap stop_standins EXIT

runner="$(dotnet nuget locals global-packages -l | sed 's/^global-packages: //')nunit.consolerunner/3.16.3/tools/nunit3-console.exe"
status=0
# A home of its own keeps the registry values that the tests save apart from the user's.
HOME="$(mktemp -d)" xvfb-run -a mono "$runner" tests/bin/Release/net48/PHTest.Tests.dll --work=tests/bin || status=$?
sed -n 's/.*<test-run [^>]* passed="\([0-9]*\)" failed="\([0-9]*\)".*/\1 passed, \2 failed/p' tests/bin/TestResult.xml
exit $status
