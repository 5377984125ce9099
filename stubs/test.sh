#!/bin/bash
# The one test command (see README.md): builds the pty shim, points the program's AppData at a
# temporary folder and runs all tests. Extra arguments go to dotnet test (e.g. --filter CoreTests).
set -e
cd "$(dirname "$0")/.."
mkdir -p stubs/obj
gcc -shared -fPIC -o stubs/obj/ptyshim.so stubs/ptyshim.c -ldl
export LD_PRELOAD="$PWD/stubs/obj/ptyshim.so"
# AppData is <XDG_CONFIG_HOME>\AldeTro\DM2S; MONO_IOMAP turns its backslashes into folders.
appdata="$(mktemp -d)"
trap 'rm -rf "$appdata"' EXIT
export XDG_CONFIG_HOME="$appdata/config"
export MONO_IOMAP=all
mkdir -p "$XDG_CONFIG_HOME"
dotnet test tests/DM2S.Tests.csproj "$@"
