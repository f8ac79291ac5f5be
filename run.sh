#!/usr/bin/env bash
# Starts FenroRix under Mono with its stand-ins (see README.md): builds the program and the
# Win32 stand-in, starts the fax web service stand-in on 127.0.0.1 with one account, points
# the WebServiceUrl setting of FenroRix.exe.config at it, and runs the program.
# FAX_PORT, FAX_USER, FAX_PASSWORD and FAX_STORE choose the service's port, account and folder.
set -e
cd "$(dirname "$0")"
make -s -C stubs/win32
dotnet build -nologo -v q src/FenroRix.csproj
out=src/bin/Debug/net48
port=${FAX_PORT:-8765}
python3 stubs/faxservice/faxservice.py "$port" "${FAX_USER:-demo}" "${FAX_PASSWORD:-demo}" "${FAX_STORE:-$HOME/FaxServiceStore}" 2>/dev/null &
service=$!
trap 'kill $service' EXIT
sed -i "s#<value>https\?://[^<]*</value>#<value>http://127.0.0.1:$port/fax</value>#" "$out/FenroRix.exe.config"
LD_LIBRARY_PATH="$PWD/stubs/win32/out" MONO_IOMAP=all MONO_MANAGED_WATCHER=enabled mono "$out/FenroRix.exe"
