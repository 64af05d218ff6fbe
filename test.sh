#!/usr/bin/env bash
# Installs what the tests need (NuGet packages, azurite), starts azurite, builds everything and runs every test.
set -euo pipefail
cd "$(dirname "$0")"
source ./services.sh
start_azurite
trap 'kill $AZURITE_PID 2>/dev/null || true' EXIT
dotnet test City.slnx
