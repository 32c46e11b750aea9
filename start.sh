#!/usr/bin/env bash
# Starts the program: the server stand-in, then the host stand-in on the data folder given (default ./data).
set -e
cd "$(dirname "$0")"
bash stubs/Server/start.sh /tmp/zaldetec-server > /dev/null
. /tmp/zaldetec-server/env.sh
dotnet run --project stubs/Host -- "${1:-data}"
