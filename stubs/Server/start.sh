#!/bin/bash
# Starts the server stand-in (stubs/Server: licence web service, file transfer, SMTP) on 127.0.0.1.
# Usage: stubs/Server/start.sh [RUN_DIR]   (default /tmp/zaldetec-server)
# RUN_DIR gets: data/ (one folder per user), mail/ (.eml files), server.crt/.key, ca-bundle.crt, env.sh
# (the SSL_CERT_FILE export the app's process needs: `. RUN_DIR/env.sh`), server.log and server.pid.
set -e
run=$(mkdir -p "${1:-/tmp/zaldetec-server}" && cd "${1:-/tmp/zaldetec-server}" && pwd)
here=$(cd "$(dirname "$0")" && pwd)
names="licensing.example transfer.example mail.your-server.de"
mkdir -p "$run/data" "$run/mail"

grep -q "^127.0.0.1 $names\$" /etc/hosts || echo "127.0.0.1 $names" >> /etc/hosts

if [ ! -f "$run/server.crt" ]; then
  openssl req -x509 -newkey rsa:2048 -nodes -days 30 -subj "/CN=licensing.example" \
    -addext "subjectAltName=DNS:licensing.example,DNS:transfer.example,DNS:mail.your-server.de" \
    -keyout "$run/server.key" -out "$run/server.crt" 2>/dev/null
fi
cat /etc/ssl/certs/ca-certificates.crt "$run/server.crt" > "$run/ca-bundle.crt"
echo "export SSL_CERT_FILE=$run/ca-bundle.crt" > "$run/env.sh"

if [ -f "$run/server.pid" ] && kill -0 "$(cat "$run/server.pid")" 2>/dev/null; then
  kill "$(cat "$run/server.pid")"; sleep 1
fi
dotnet build "$here/Server.csproj" -nologo -v q -o "$run/bin" > "$run/build.log" 2>&1 || { cat "$run/build.log"; exit 1; }
nohup dotnet "$run/bin/Server.dll" --Data "$run/data" --Mail "$run/mail" \
  --Cert "$run/server.crt" --Key "$run/server.key" > "$run/server.log" 2>&1 &
echo $! > "$run/server.pid"

for i in $(seq 60); do
  if curl -s -o /dev/null --cacert "$run/server.crt" "https://licensing.example/svc/OhneAuth/webService.asmx?wsdl" \
     && (exec 3<>/dev/tcp/127.0.0.1/587) 2>/dev/null; then
    cat "$run/env.sh"; exit 0
  fi
  kill -0 "$(cat "$run/server.pid")" 2>/dev/null || break
  sleep 1
done
cat "$run/server.log"; exit 1
