#!/usr/bin/env bash
# Builds everything (AlreNor, Pointing Magnifier, the Windows API stand-in in stubs/ and the tests)
# and runs the tests under Mono on an Xvfb screen, with a HOME of their own for the settings.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build PointingMagnifier.sln -nologo -v q
runner="${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe"
export HOME="$(mktemp -d)"
# -noshadow keeps the stand-in's libraries beside the assemblies; the tests share one X display,
# so they run one at a time, in the runner's own process.
xvfb-run -a -s "-screen 0 1280x1024x24" mono --debug "$runner" tests/bin/Debug/net48/PointingMagnifier.Tests.dll -noshadow -noappdomain -parallel none "$@"
