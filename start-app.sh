#!/usr/bin/env bash
# Starts the City app as a phone would: azurite and the backend stand-in on this machine, then FormsHost,
# which prints the page the app shows. Properties (the remembered user) live in CITY_PROPERTIES.
set -euo pipefail
cd "$(dirname "$0")"
source ./services.sh
BACKEND_PORT=${BACKEND_PORT:-5081}
dotnet build stubs/FormsHost -nologo -v q
dotnet build stubs/CityBackend -nologo -v q
start_azurite
dotnet stubs/CityBackend/bin/Debug/net10.0/CityBackend.dll --urls "http://127.0.0.1:$BACKEND_PORT" --Logging:LogLevel:Default=Warning &
BACKEND_PID=$!
trap 'kill $AZURITE_PID $BACKEND_PID 2>/dev/null || true' EXIT
wait_port "$BACKEND_PORT"
export CITY_BACKEND_URL="http://127.0.0.1:$BACKEND_PORT/" CITY_PLACES_URL="http://127.0.0.1:$BACKEND_PORT/places/"
dotnet stubs/FormsHost/bin/Debug/net10.0/FormsHost.dll
