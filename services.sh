# Sourced by test.sh and start-app.sh: installs azurite from npm, runs its blob service on 127.0.0.1 and makes
# the container the app uploads to (cityappdp) exist, as the owner's storage account has it.
AZURITE_PORT=${AZURITE_PORT:-10000}
export CITY_STORAGE_CONNECTION=${CITY_STORAGE_CONNECTION:-"DefaultEndpointsProtocol=http;AccountName=devstoreaccount1;AccountKey=Eby8vdM02xNOcqFlqUwJPLlmEtlCDXJ1OUzFT50uSRZ6IFsuFq2UVErCz4I6tq/K1SZFPTOtr/KBHBeksoGMGw==;BlobEndpoint=http://127.0.0.1:$AZURITE_PORT/devstoreaccount1;"}

wait_port() {
  for _ in $(seq 150); do
    node -e "require('net').connect($1, '127.0.0.1').on('connect', () => process.exit(0)).on('error', () => process.exit(1))" && return
    sleep 0.2
  done
}

start_azurite() {
  [ -x node_modules/.bin/azurite-blob ] || npm ci --no-audit --no-fund --loglevel=error
  local data; data=$(mktemp -d)
  node_modules/.bin/azurite-blob --blobHost 127.0.0.1 --blobPort "$AZURITE_PORT" --location "$data" --silent --skipApiVersionCheck --disableTelemetry > /dev/null &
  AZURITE_PID=$!
  wait_port "$AZURITE_PORT"
  node - "$CITY_STORAGE_CONNECTION" <<'JS'
const crypto = require('crypto'), http = require('http');
const settings = Object.fromEntries(process.argv[2].split(';').filter(Boolean).map(p => [p.slice(0, p.indexOf('=')), p.slice(p.indexOf('=') + 1)]));
const url = new URL(settings.BlobEndpoint.replace(/\/?$/, '/cityappdp?restype=container'));
const headers = { 'x-ms-date': new Date().toUTCString(), 'x-ms-version': '2018-03-28' };
const toSign = ['PUT', '', '', '', '', '', '', '', '', '', '', '',
  `x-ms-date:${headers['x-ms-date']}`, `x-ms-version:${headers['x-ms-version']}`,
  `/${settings.AccountName}${url.pathname}`, 'restype:container'].join('\n');
headers.Authorization = `SharedKey ${settings.AccountName}:` +
  crypto.createHmac('sha256', Buffer.from(settings.AccountKey, 'base64')).update(toSign).digest('base64');
http.request(url, { method: 'PUT', headers }, res => process.exit(res.statusCode === 201 || res.statusCode === 409 ? 0 : 1)).end();
JS
}
