#!/usr/bin/env bash
# bash run.sh test : builds every part and runs the tests under Mono.
# bash run.sh start: builds and starts the program under Mono (under Xvfb when there is no display).
# Either way the SQL Server stand-in (stubs/SqlServer) runs beside it and is stopped afterwards.
set -e
cd "$(dirname "$0")"
dotnet build CodeGenerator.sln -nologo -v q
dotnet stubs/SqlServer/bin/Debug/net10.0/SqlServer.dll &
stub=$!
trap 'kill $stub' EXIT
for i in $(seq 100); do (echo > /dev/tcp/127.0.0.1/1433) 2>/dev/null && break; sleep 0.2; done
if [ "$1" = test ]; then
  mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe" tests/bin/Debug/net48/Tests.dll
else
  export MONO_IOMAP=all
  app="mono WindowsApplication1/bin/Debug/net48/WindowsApplication1.exe"
  if [ -n "$DISPLAY" ]; then $app; else xvfb-run -a -s "-screen 0 1024x768x24" $app; fi
fi
