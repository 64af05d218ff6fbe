#!/usr/bin/env bash
# Restores, builds and runs every test of City.slnx.
set -euo pipefail
cd "$(dirname "$0")"
dotnet test City.slnx
