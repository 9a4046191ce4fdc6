#!/usr/bin/env bash
# Builds and runs every test. Starts Azurite (the Azure Storage emulator from npm) on 127.0.0.1
# for the blob-upload test and stops it afterwards.
set -u
cd "$(dirname "$0")"

AZURITE_VERSION=3.37.0
AZURITE_DIR=.azurite
AZURITE_PORT=10000

if [ ! -x "$AZURITE_DIR/node_modules/.bin/azurite-blob" ]; then
    mkdir -p "$AZURITE_DIR"
    npm install --prefix "$AZURITE_DIR" --no-save --no-package-lock --no-audit --no-fund "azurite@$AZURITE_VERSION" || exit 1
fi

"$AZURITE_DIR/node_modules/.bin/azurite-blob" --blobHost 127.0.0.1 --blobPort "$AZURITE_PORT" \
    --inMemoryPersistence --skipApiVersionCheck --disableTelemetry --silent &
AZURITE_PID=$!
trap 'kill "$AZURITE_PID" 2>/dev/null' EXIT

for _ in $(seq 1 60); do
    if (exec 3<>"/dev/tcp/127.0.0.1/$AZURITE_PORT") 2>/dev/null; then
        break
    fi
    sleep 0.5
done

# Azurite's well-known development account, read by the blob-upload test.
export AZURITE_CONNECTION_STRING="DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndpoint=http://127.0.0.1:$AZURITE_PORT/devstoreaccount1;"
dotnet test Renlerio.Core.sln
exit $?
