#!/usr/bin/env bash
# Starts the program: the server stand-in with the sample farm database on it for user demo, then the host
# stand-in on the data folder given (default ./data).
set -e
cd "$(dirname "$0")"
bash stubs/Server/start.sh /tmp/zaldetec-server > /dev/null
. /tmp/zaldetec-server/env.sh
dotnet run --project stubs/Host -- --put-sample /tmp/zaldetec-server/data demo
dotnet run --project stubs/Host --no-build -- "${1:-data}"
