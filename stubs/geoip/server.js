// Stand-in for the geolocation web service that MyIPInfo asks (freegeoip.net/csv), which no
// longer exists. A small HTTP server on a loopback port; the program reaches it through its
// http_proxy setting. GET /csv answers for the caller's own address, GET /csv/<host> for the
// given address or host name (one that can't be resolved gets 404). The answer is one line of
// 11 quoted fields in the order MyIPInfo reads them. The location comes from the geoip-lite
// package's own offline database; a country's name from Node's Intl.DisplayNames.
// Usage: node server.js [port]  (0 or none: a free port). The port is the first line on stdout.
'use strict';
const dns = require('dns');
const http = require('http');
const net = require('net');
const geoip = require('geoip-lite');

const countryNames = new Intl.DisplayNames(['en'], { type: 'region' });

function csvLine(address) {
	const found = geoip.lookup(address);
	const fields = [address, '', '', '', '', '', '', '0', '0', '', ''];
	if(found) {
		// geoip-lite has no region names or zip codes; its area is the accuracy radius.
		fields[1] = found.country;
		fields[2] = found.country ? countryNames.of(found.country) : '';
		fields[3] = found.region;
		fields[5] = found.city;
		fields[7] = String(found.ll[0]);
		fields[8] = String(found.ll[1]);
		fields[9] = String(found.metro);
		fields[10] = String(found.area);
	}
	return fields.map(f => '"' + String(f).replace(/"/g, '""') + '"').join(',') + '\r\n';
}

function answer(res, status, body) {
	res.writeHead(status, { 'Content-Type': 'text/csv' });
	res.end(body);
}

const server = http.createServer((req, res) => {
	// Through a proxy the request line carries the whole address, so only its path is read.
	const path = new URL(req.url, 'http://localhost').pathname;
	const parts = path.split('/').filter(p => p !== '');
	console.error('geoip stand-in: ' + req.method + ' ' + req.url);
	if(req.method !== 'GET' || parts[0] !== 'csv' || parts.length > 2) {
		return answer(res, 404, 'Not Found\r\n');
	}
	if(parts.length === 1) {
		// The caller's own address; an IPv4 caller on a dual-stack socket shows as ::ffff:a.b.c.d.
		return answer(res, 200, csvLine(req.socket.remoteAddress.replace(/^::ffff:/, '')));
	}
	const host = decodeURIComponent(parts[1]);
	if(net.isIP(host)) {
		return answer(res, 200, csvLine(host));
	}
	dns.lookup(host, (err, address) => {
		if(err) {
			answer(res, 404, 'Not Found\r\n');
		} else {
			answer(res, 200, csvLine(address));
		}
	});
});

server.listen(Number(process.argv[2] || 0), '127.0.0.1', () => {
	console.log(server.address().port);
});
