#!/usr/bin/env python3
"""Stand-in for Microsoft SQL Server (not the real server).

Speaks enough TDS 7.4 on 127.0.0.1 for the managed SqlClient (Mono / .NET): PRELOGIN without
encryption, LOGIN7, SQL batches, RPC sp_executesql with parameters, and transaction requests.
The SQL runs on sqlite3, built at each start from schema.sql and data.sql beside this file, so
what the programs read and write is real data. Every catalog (Initial Catalog) is served from
the one database. T-SQL is rewritten only as far as the project's statements need it.

Start: python3 stubs/sqlserver/sqlserver.py [port]      (default 14330)
It returns once the server listens; the server runs on in the background and writes its pid to
/tmp/sqlserver-<port>/server.pid (database and log in the same folder).
Stop:  kill $(cat /tmp/sqlserver-<port>/server.pid)
"""
import datetime
import os
import re
import socketserver
import sqlite3
import struct
import sys

HERE = os.path.dirname(os.path.abspath(__file__))
COLLATION = b'\x09\x04\xd0\x00\x34'
BASE_DATE = datetime.datetime(1900, 1, 1)


# ---------------------------------------------------------------- T-SQL -> sqlite
def _rewrite_code(seg):
    seg = re.sub(r'(?i)\bisnull\s*\(', 'ifnull(', seg)
    seg = re.sub(r'(?i)\bgetdate\s*\(\s*\)', "datetime('now','localtime')", seg)
    seg = re.sub(r'\b0x([0-9A-Fa-f]*)', r"X'\1'", seg)
    return re.sub(r'(?i)\[dbo\]\.|\bCLUSTERED\b|\bON\s+\[PRIMARY\](\s+TEXTIMAGE_ON\s+\[PRIMARY\])?', '', seg)


def split_tsql(sql):
    """T-SQL text -> list of sqlite statements (literals are left as they are)."""
    parts = re.split(r"('(?:[^']|'')*')", sql)
    stmts, cur = [], ''
    for i, p in enumerate(parts):
        if i % 2:
            cur += p
            continue
        if i + 1 < len(parts):
            p = re.sub(r'(?<![\w@])[Nn]$', '', p)  # N'...'
        pieces = _rewrite_code(p).split(';')
        for piece in pieces[:-1]:
            stmts.append(cur + piece)
            cur = ''
        cur += pieces[-1]
    stmts.append(cur)
    out = []
    for s in stmts:
        if not s.strip():
            continue
        s = re.sub(r'(?i)^(\s*insert)\s+(?!into\b)', r'\1 into ', s)
        m = re.match(r'(?is)^(\s*select\s+)top\s+(\d+)\s+(.*)$', s)
        if m:
            s = m.group(1) + m.group(3) + ' limit ' + m.group(2)
        # CREATE TABLE with the key constraint before the last column (sqlite wants it last)
        s = re.sub(r'(?is)(CONSTRAINT\s+\w+\s+PRIMARY\s+KEY\s*\([^)]*\))\s*,\s*([^()]*(?:\([^)]*\))?[^()]*?)\s*\)\s*$',
                   r'\2, \1)', s)
        out.append(s)
    return out


def ci_collation(a, b):
    """Case- and trailing-space-insensitive comparison, as SQL Server's *_CI_AS collations do."""
    a, b = a.rstrip().lower(), b.rstrip().lower()
    return (a > b) - (a < b)


def open_db(path):
    db = sqlite3.connect(path, timeout=30, isolation_level=None, check_same_thread=False)
    db.create_collation('Chinese_PRC_CI_AS', ci_collation)
    return db


# ---------------------------------------------------------------- TDS encoding
def us(s):  # B_VARCHAR
    b = s.encode('utf-16-le')
    return bytes([len(b) // 2]) + b


def token_env(kind, new, old):
    body = bytes([kind]) + new + old
    return b'\xe3' + struct.pack('<H', len(body)) + body


def token_done(status=0, count=0, token=0xfd, curcmd=0):
    return struct.pack('<BHHQ', token, status, curcmd, count)


def token_error(msg, number=50000):
    m = msg.encode('utf-16-le')
    body = struct.pack('<iBBH', number, 1, 16, len(m) // 2) + m + us('SQLSTANDIN') + us('') + struct.pack('<i', 1)
    return b'\xaa' + struct.pack('<H', len(body)) + body


def col_kind(decl, values):
    """TDS type of a result column: from the declared sqlite type, else from the values."""
    d = (decl or '').upper()
    if not d:
        v = next((v for v in values if v is not None), None)
        d = {int: 'INT', float: 'FLOAT', bytes: 'IMAGE'}.get(type(v), 'NVARCHAR')
        if d == 'INT' and any(v is not None and not -2 ** 31 <= v < 2 ** 31 for v in values):
            d = 'BIGINT'
    if 'BIGINT' in d:
        return 'bigint'
    if 'INT' in d:
        return 'int'
    if d.startswith('BIT'):
        return 'bit'
    if any(t in d for t in ('FLOAT', 'REAL', 'DECIMAL', 'NUMERIC', 'MONEY')):
        return 'float'
    if 'DATE' in d:
        return 'datetime'
    if any(t in d for t in ('IMAGE', 'BINARY')):
        return 'binary'
    return 'text'


def colmetadata(names, kinds, plp):
    out = b'\x81' + struct.pack('<H', len(names))
    for name, kind, big in zip(names, kinds, plp):
        out += struct.pack('<IH', 0, 0x0001 | 0x0008)  # nullable, updatable unknown
        if kind in ('int', 'bigint'):
            out += bytes([0x26, 4 if kind == 'int' else 8])
        elif kind == 'bit':
            out += b'\x68\x01'
        elif kind == 'float':
            out += b'\x6d\x08'
        elif kind == 'datetime':
            out += b'\x6f\x08'
        elif kind == 'binary':
            out += b'\xa5' + struct.pack('<H', 0xffff if big else 8000)
        else:
            out += b'\xe7' + struct.pack('<H', 0xffff if big else 8000) + COLLATION
        out += us(name)
    return out


def encode_datetime(v):
    t = v if isinstance(v, datetime.datetime) else datetime.datetime.fromisoformat(str(v).strip())
    delta = t - BASE_DATE
    ticks = round((delta.seconds + delta.microseconds / 1e6) * 300)
    return struct.pack('<iI', delta.days, ticks)


def encode_value(kind, big, v):
    if kind in ('int', 'bigint', 'bit', 'float', 'datetime'):
        if v is None or v == '':
            return b'\x00'
        if kind == 'int':
            return b'\x04' + struct.pack('<i', int(v))
        if kind == 'bigint':
            return b'\x08' + struct.pack('<q', int(v))
        if kind == 'bit':
            return b'\x01' + bytes([1 if int(v) else 0])
        if kind == 'float':
            return b'\x08' + struct.pack('<d', float(v))
        return b'\x08' + encode_datetime(v)
    if v is None:
        return b'\xff' * (8 if big else 2)
    if kind == 'binary':
        data = v if isinstance(v, bytes) else str(v).encode('utf-8')
    else:
        data = (v.decode('utf-8', 'replace') if isinstance(v, bytes) else str(v)).encode('utf-16-le')
    if not big:
        return struct.pack('<H', len(data)) + data
    return struct.pack('<Q', len(data)) + (struct.pack('<I', len(data)) + data if data else b'') + b'\x00' * 4


# ---------------------------------------------------------------- TDS decoding (RPC parameters)
class Reader:
    def __init__(self, data, pos=0):
        self.data, self.pos = data, pos

    def take(self, n):
        b = self.data[self.pos:self.pos + n]
        self.pos += n
        return b

    def u(self, fmt):
        return struct.unpack('<' + fmt, self.take(struct.calcsize('<' + fmt)))[0]

    def bvarchar(self):
        return self.take(self.u('B') * 2).decode('utf-16-le')


def read_param_value(r):
    """One TYPE_INFO + value of an RPC parameter (the types SqlClient sends) -> Python value."""
    t = r.u('B')
    if t in (0x26, 0x68, 0x6d, 0x6f):  # intn bitn floatn datetimen
        r.u('B')
        raw = r.take(r.u('B'))
        if not raw:
            return None
        if t == 0x6d:
            return struct.unpack('<f' if len(raw) == 4 else '<d', raw)[0]
        if t == 0x6f:
            days, ticks = struct.unpack('<iI', raw)
            return (BASE_DATE + datetime.timedelta(days=days, seconds=ticks / 300)).isoformat(' ', 'milliseconds')
        return int.from_bytes(raw, 'little', signed=True)
    if t in (0x6a, 0x6c):  # decimaln numericn
        r.take(3)
        scale = r.data[r.pos - 1]
        raw = r.take(r.u('B'))
        if not raw:
            return None
        v = int.from_bytes(raw[1:], 'little') * (1 if raw[0] else -1)
        return v if scale == 0 else v / 10 ** scale
    if t in (0xe7, 0xa5):  # nvarchar varbinary
        maxlen = r.u('H')
        if t == 0xe7:
            r.take(5)
        if maxlen == 0xffff:  # PLP
            if r.u('Q') == 0xffffffffffffffff:
                return None
            data = b''
            while True:
                n = r.u('I')
                if n == 0:
                    break
                data += r.take(n)
        else:
            n = r.u('H')
            data = None if n == 0xffff else r.take(n)
    elif t == 0x22:  # image
        r.u('I')
        n = r.u('I')
        data = None if n == 0xffffffff else r.take(n)
    else:
        raise ValueError('parameter type 0x%02x not supported by the stand-in' % t)
    return data.decode('utf-16-le') if t == 0xe7 and data is not None else data


# ---------------------------------------------------------------- the server
class Session(socketserver.BaseRequestHandler):
    def setup(self):
        self.db = open_db(self.server.db_path)
        self.packet_size = 4096
        self.decl = {}
        self.schema_version = None
        self.tran_id = 0

    def finish(self):
        self.db.close()

    def recv_exact(self, n):
        buf = b''
        while len(buf) < n:
            chunk = self.request.recv(n - len(buf))
            if not chunk:
                raise EOFError
            buf += chunk
        return buf

    def recv_message(self):
        data, status0 = b'', None
        while True:
            ptype, status, length = struct.unpack('>BBH', self.recv_exact(4))
            self.recv_exact(4)
            data += self.recv_exact(length - 8)
            if status0 is None:
                status0 = status
            if status & 0x01:
                return ptype, status0, data

    def send(self, payload, ptype=0x04):
        size = self.packet_size - 8
        chunks = [payload[i:i + size] for i in range(0, len(payload), size)] or [b'']
        out = b''
        for i, c in enumerate(chunks):
            last = i == len(chunks) - 1
            out += struct.pack('>BBHHBB', ptype, 1 if last else 0, len(c) + 8, 0, (i + 1) % 256, 0) + c
        self.request.sendall(out)

    def handle(self):
        try:
            while True:
                ptype, status, data = self.recv_message()
                if status & 0x08 and self.db.in_transaction:  # connection reset from the pool
                    self.db.execute('ROLLBACK')
                handler = {0x12: self.prelogin, 0x10: self.login, 0x01: self.batch,
                           0x03: self.rpc, 0x0e: self.tran, 0x06: self.attention}.get(ptype)
                if handler is None:
                    self.send(token_error('message type %d not supported' % ptype) + token_done(0x02))
                else:
                    handler(data)
        except (EOFError, ConnectionError):
            pass

    def prelogin(self, data):
        opts = [(0, b'\x0f\x00\x07\xd0\x00\x00'), (1, b'\x02'), (2, b'\x00'), (3, b''), (4, b'\x00')]
        head_len = 5 * len(opts) + 1
        head, body = b'', b''
        for tok, val in opts:
            head += struct.pack('>BHH', tok, head_len + len(body), len(val))
            body += val
        self.send(head + b'\xff' + body)

    def login(self, data):
        self.packet_size = struct.unpack('<I', data[8:12])[0] or 4096
        off, n = struct.unpack('<HH', data[68:72])
        self.database = data[off:off + n * 2].decode('utf-16-le') or 'master'
        size = str(self.packet_size)
        ack = b'\x01' + b'\x74\x00\x00\x04' + us('Microsoft SQL Server') + b'\x0f\x00\x07\xd0'
        out = (token_env(1, us(self.database), us('master'))
               + token_env(7, bytes([len(COLLATION)]) + COLLATION, b'\x00')
               + token_env(2, us('us_english'), us(''))
               + token_env(4, us(size), us(size))
               + b'\xad' + struct.pack('<H', len(ack)) + ack
               + token_done())
        self.send(out)

    def attention(self, data):
        self.send(token_done(0x20))

    def tran(self, data):
        r = Reader(data, struct.unpack('<I', data[:4])[0])
        kind = r.u('H')
        try:
            if kind == 5:
                self.db.execute('BEGIN IMMEDIATE')
                self.tran_id += 1
                env = token_env(8, b'\x08' + struct.pack('<Q', self.tran_id), b'\x00')
            elif kind in (7, 8):
                if self.db.in_transaction:
                    self.db.execute('COMMIT' if kind == 7 else 'ROLLBACK')
                env = token_env(9 if kind == 7 else 10, b'\x00', b'\x08' + struct.pack('<Q', self.tran_id))
            else:
                raise ValueError('transaction request %d not supported' % kind)
            self.send(env + token_done())
        except Exception as e:
            self.send(token_error(str(e)) + token_done(0x02))

    def declared_types(self):
        version = self.db.execute('PRAGMA schema_version').fetchone()[0]
        if version != self.schema_version:
            self.decl = {}
            for (table,) in self.db.execute("SELECT name FROM sqlite_master WHERE type='table'").fetchall():
                for col in self.db.execute('PRAGMA table_info("%s")' % table).fetchall():
                    self.decl.setdefault(col[1].upper(), col[2])
            self.schema_version = version
        return self.decl

    def run(self, sql, params, done_token, last_status):
        """Runs each statement of sql; returns the tokens of their results."""
        out = b''
        stmts = split_tsql(sql)
        for i, stmt in enumerate(stmts):
            more = 0x01 if i < len(stmts) - 1 else last_status
            try:
                cur = self.db.execute(stmt, params)
                if cur.description is None:
                    out += token_done(more | (0x10 if cur.rowcount >= 0 else 0), max(cur.rowcount, 0), done_token)
                    continue
                rows = cur.fetchall()
                names = [d[0] for d in cur.description]
                decl = self.declared_types()
                kinds = [col_kind(decl.get(n.upper()), [r[j] for r in rows]) for j, n in enumerate(names)]
                plp = [k in ('text', 'binary') and any(isinstance(r[j], (str, bytes)) and len(r[j]) > 4000 for r in rows)
                       for j, k in enumerate(kinds)]
                out += colmetadata(names, kinds, plp)
                for r in rows:
                    out += b'\xd1' + b''.join(encode_value(k, b, v) for k, b, v in zip(kinds, plp, r))
                out += token_done(more | 0x10, len(rows), done_token, 0xc1)  # counts of SELECT are not added up
            except Exception as e:
                return out + token_error(str(e)) + token_done(0x02 | (last_status & 0x01), 0, done_token)
        return out

    def batch(self, data):
        sql = data[struct.unpack('<I', data[:4])[0]:].decode('utf-16-le')
        self.send(self.run(sql, {}, 0xfd, 0) or token_done())

    def rpc(self, data):
        r = Reader(data, struct.unpack('<I', data[:4])[0])
        n = r.u('H')
        name = r.u('H') if n == 0xffff else r.take(n * 2).decode('utf-16-le')
        r.u('H')
        try:
            if name not in (10, 'sp_executesql'):
                raise ValueError('procedure %s not supported by the stand-in' % name)
            values = []
            while r.pos < len(r.data) and r.data[r.pos] not in (0x80, 0xff):
                pname = r.bvarchar()
                r.u('B')
                values.append((pname.lstrip('@'), read_param_value(r)))
            params = dict(values[2:])
            out = self.run(values[0][1], params, 0xff, 0x01)
        except Exception as e:
            out = token_error(str(e))
        self.send(out + b'\x79' + struct.pack('<i', 0) + token_done(0, 0, 0xfe, 0xe0))


class Server(socketserver.ThreadingTCPServer):
    daemon_threads = True
    allow_reuse_address = True


def build_db(path, port):
    if os.path.exists(path):
        os.remove(path)
    db = open_db(path)
    for name in ('schema.sql', 'data.sql'):
        with open(os.path.join(HERE, name), encoding='utf-8') as f:
            text = f.read().replace('$(PORT)', str(port))
        for stmt in split_tsql('\n'.join(l for l in text.splitlines() if not l.lstrip().startswith('--'))):
            db.execute(stmt)
    db.execute("CREATE VIEW sysobjects AS SELECT name, 'U' AS type FROM sqlite_master WHERE type='table'")
    db.close()


def main():
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 14330
    folder = '/tmp/sqlserver-%d' % port
    os.makedirs(folder, exist_ok=True)
    db_path = os.path.join(folder, 'stand.db')
    build_db(db_path, port)
    srv = Server(('127.0.0.1', port), Session)
    srv.db_path = db_path
    pid = os.fork()
    if pid:
        with open(os.path.join(folder, 'server.pid'), 'w') as f:
            f.write('%d\n' % pid)
        print('SQL Server stand-in on 127.0.0.1,%d (pid %d)' % (port, pid))
        return
    os.setsid()
    log = os.open(os.path.join(folder, 'server.log'), os.O_WRONLY | os.O_CREAT | os.O_APPEND)
    for fd in (1, 2):
        os.dup2(log, fd)
    os.close(0)
    srv.serve_forever()


if __name__ == '__main__':
    main()
