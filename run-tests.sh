#!/bin/bash
# Builds every part and runs all xunit test assemblies under Mono (in Xvfb when there is no display).
set -e
cd "$(dirname "$0")"
if [ -z "$DISPLAY" ]; then exec xvfb-run -a "$0" "$@"; fi
dotnet build Drarovex.MultiTerm.slnx -v q -nologo
RUNNER=$(ls "${NUGET_PACKAGES:-$HOME/.nuget/packages}"/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe)
MONO_IOMAP=all mono "$RUNNER" tests/bin/*/*.Tests.dll -noshadow -parallel none
