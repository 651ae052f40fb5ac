#!/usr/bin/env bash
# Starts the stand-ins: builds the weather-service stand-in and runs it in the background on
# 127.0.0.1:5180, then waits until it answers. The simulator stand-in needs no start: it is a
# library that the engine loads.
set -e
cd "$(dirname "$0")/.."
if curl -s -o /dev/null "http://127.0.0.1:5180/rexwebapi/api/productupdate"; then
    exit 0
fi
dotnet build stubs/wxservice/wxservice.csproj -nologo -v q
nohup dotnet stubs/wxservice/bin/Debug/net10.0/wxservice.dll --urls http://127.0.0.1:5180 > /tmp/wxservice.log 2>&1 &
for i in $(seq 1 60); do
    if curl -s -o /dev/null "http://127.0.0.1:5180/rexwebapi/api/productupdate"; then
        exit 0
    fi
    sleep 1
done
echo "The weather-service stand-in did not start; see /tmp/wxservice.log" >&2
exit 1
