#!/usr/bin/env bash
# Builds and starts Pointing Magnifier 3 under Mono, with the Windows API stand-in from stubs/
# beside it, on an Xvfb screen when no display is set.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build PointingMagnifier/PointingMagnifier.csproj -nologo -v q
exe=PointingMagnifier/bin/Debug/net48/PointingMagnifier.exe
if [ -n "${DISPLAY:-}" ]; then
  exec mono "$exe"
fi
exec xvfb-run -a -s "-screen 0 1280x1024x24" mono "$exe"
