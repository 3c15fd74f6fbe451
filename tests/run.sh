#!/usr/bin/env bash
# Builds everything and runs the tests under Xvfb, with the stand-in surveys server started for them and stopped after.
set -eu
cd "$(dirname "$0")/.."
dotnet build
export SURVEYS_URL=http://127.0.0.1:8080/Service.asmx SURVEYS_RECEIVED=$(mktemp -d)
dotnet stubs/SurveysServer/bin/Debug/net10.0/SurveysServer.dll --urls http://127.0.0.1:8080 --received "$SURVEYS_RECEIVED" --Logging:LogLevel:Default=Warning &
server=$!
trap 'kill $server' EXIT
until (exec 3<>/dev/tcp/127.0.0.1/8080) 2>/dev/null; do kill -0 $server; sleep 0.2; done
MONO_IOMAP=all LANG=es_ES.UTF-8 xvfb-run -a dotnet test --no-build
