#!/usr/bin/env python3
"""A plain stand-in for the DM-2 device, used by the tests. It is NOT the device's firmware.

It opens a pseudo-terminal, links its slave end at PATH and answers the line protocol that
src/DmCmd.cs speaks (see shared/DM2-PROTOCOL.md): each command and each reply ends in CR LF,
one final reply line per command.

    python3 stubs/dm2_stub.py PATH STATE.json

STATE.json is the starting state the test gives; every key is optional:
    mode      Sys.GetActMode: 0 setting mode (default), non-zero operating mode
    version   Sys.GetVer text;  calendar  Sys.GetCal "yy/MM/dd HH:mm:ss" (default: now)
    batt      Sys.GetBatt, 0.1 V (default 120)
    channels  Sys.GetCh=<i>: list of [type, state] (type 1 CInA, 2 CInB, 3 RS485; state 0 = 接)
    loggers   {"<ch>": logger} answered by Tm.* after Tm.Login=<ch>; a channel without one
              answers Tm.Login with NG:90. logger = {"serial": "123456", "batt": 36 (x0.1 V),
              "auto": false, "start_mode": 0, "start_hour": 0, "clock": "yyMMddHHmm",
              "A": block, "B": block (given = multi block)}; block = {"interval": "010M",
              "first": "yyMMddHHmm", "last": "yyMMddHHmm", "count": 0, "chs": 1}, or raw
              answers {"P": "<48 chars>", "TH": "<45 chars>"} in a block
    log       log records, oldest first (13 comma fields each, see LogCodeReader.cs)
    sim       [MSISDN, IMSI, ICCID] for Um.GetCNum
    settings  starting key-value memory: {"<Get command>": "<value>"},
              e.g. {"Sys.GetRetryMax": "5", "Teiki.GetRcpt=0": "1,a@example.com,note"}
    override  {"<command line or command name>": answer}: a string is the one reply line
              (e.g. "NG:3", "NG:90", "BUSY"), a list is sent line by line, null sends nothing
The file is read again when its modification time (or inode) changes, checked on each HL:
the key-value memory written so far is kept, everything else comes from the new state.
"""
import datetime
import json
import os
import select
import sys
import time
import tty

# Key-value pairs: X.SetY=... pairs with X.GetY. Value = default of a fresh device.
DEFAULTS = {
    'Sys.RetryMax': '2', 'Sys.BattLimit': '112', 'Sys.DelayTime': '4',
    'Sys.OffsetTime': '0', 'Sys.SerialNum': '000000',
    'Teiki.Rcpt': '1,,', 'Teiki.Subj': '', 'Teiki.Body': '', 'Teiki.Hour': '0',
    'Tuho.Rcpt': '1,0x0000,,', 'Tuho.Subj': '', 'Tuho.Body': '',
    'Tuho.CInTime': '5', 'Tuho.CInSpan': '0',
    'Data.Rcpt': '1,,', 'Data.Interval': '60', 'Data.BaseHour': '0', 'Data.IsUseLog': '0',
    'Data.MemMax': '1000', 'Data.MemPos': '0',
    'Rmt.Interval': '60', 'Rmt.BaseHour': '0', 'Rmt.DevName': '',
    'Smtp.From': '', 'Smtp.ServerName': '', 'Smtp.Port': '25', 'Smtp.Auth': '0',
    'Smtp.User': '', 'Smtp.Pass': '', 'Smtp.UsePopAuth': '0',
    'Pop.ServerName': '', 'Pop.Port': '110', 'Pop.User': '', 'Pop.Pass': '',
    'Ap.Name': '', 'Ap.PDPType': '1', 'Ap.Auth': '0', 'Ap.User': '', 'Ap.Pass': '',
}
# Pairs whose Get takes the first one or two comma fields of the Set's argument.
INDEXED = {'Teiki.Rcpt': 1, 'Tuho.Rcpt': 1, 'Tuho.Subj': 1, 'Tuho.Body': 1,
           'Data.Rcpt': 1, 'Data.MemMax': 1, 'Data.MemPos': 2}
# Sys.Init brings the memory back to DEFAULTS, all but the device's serial number.
KEPT_BY_INIT = ('Sys.GetSerialNum',)


class Dm2:
    def __init__(self, state_path):
        self.state_path = state_path
        self.mtime = None
        self.memory = {}
        self.state = {}
        self.log = []
        self.cursor = 0
        self.login = None
        self.reload()

    def reload(self):
        try:
            st = os.stat(self.state_path)
        except OSError:
            return
        mtime = (st.st_mtime_ns, st.st_ino)
        if mtime == self.mtime:
            return
        try:
            with open(self.state_path, encoding='utf-8') as f:
                state = json.load(f)
        except (OSError, ValueError):
            return  # half-written file: try again on the next HL
        self.mtime = mtime
        self.state = state
        self.memory.update({k: str(v) for k, v in state.get('settings', {}).items()})
        self.log = list(state.get('log', []))
        self.cursor = len(self.log)

    def answer(self, line):
        """The reply lines for one command line (the last one is the final reply)."""
        if line == 'HL':
            self.reload()
        name, _, arg = line.partition('=')
        over = self.state.get('override', {})
        for key in (line, name):
            if key in over:
                value = over[key]
                if value is None:
                    return []
                return [value] if isinstance(value, str) else list(value)
        handler = COMMANDS.get(name)
        if handler:
            return handler(self, arg)
        return self.key_value(name, arg, '=' in line)

    def key_value(self, name, arg, has_arg):
        group, _, verb = name.partition('.')
        if verb[:3] not in ('Get', 'Set'):
            return ['UNKNOWN']
        pair = group + '.' + verb[3:]
        if pair not in DEFAULTS:
            return ['UNKNOWN']
        n = INDEXED.get(pair, 0)
        if verb.startswith('Get'):
            fields = arg.split(',') if has_arg else []
            if len(fields) != n:
                return ['NG']
            return ['\t' + self.memory.get(name + ('=' + arg if n else ''), DEFAULTS[pair])]
        if not has_arg:
            return ['NG']
        fields = arg.split(',', n)
        if len(fields) <= n:
            return ['NG']
        key = group + '.Get' + verb[3:] + ('=' + ','.join(fields[:n]) if n else '')
        self.memory[key] = fields[n]
        return ['OK']

    # read-only and action commands
    def hello(self, arg):
        return ['\tThis is AldeTro DM-2']

    def version(self, arg):
        return ['\t' + self.state.get('version', 'DM-2 Ver1.00')]

    def calendar(self, arg):
        return ['\t' + self.state.get('calendar', datetime.datetime.now().strftime('%y/%m/%d %H:%M:%S'))]

    def batt(self, arg):
        return ['\t%d' % self.state.get('batt', 120)]

    def act_mode(self, arg):
        return ['\t%d' % self.state.get('mode', 0)]

    def channel(self, arg):
        channels = self.state.get('channels', [[1, 1]] * 4)
        if not arg.isdigit() or int(arg) >= len(channels):
            return ['NG']
        return ['\t%d,%d' % tuple(channels[int(arg)])]

    def sys_init(self, arg):
        kept = {k: v for k, v in self.memory.items() if k in KEPT_BY_INIT}
        self.memory = kept
        return ['OK']

    def ok(self, arg):
        return ['OK']

    def log_count(self, arg):
        return ['\t%d' % len(self.log)]

    def log_start(self, arg):
        self.cursor = len(self.log)
        return ['OK']

    def log_get(self, arg):
        if self.cursor == 0:
            return ['OK']
        self.cursor -= 1
        return ['\t' + self.log[self.cursor]]

    def log_clear(self, arg):
        self.log = []
        self.cursor = 0
        return ['OK']

    def tm_login(self, arg):
        self.login = self.state.get('loggers', {}).get(arg)
        return ['OK'] if self.login is not None else ['NG:90']

    def tm_logout(self, arg):
        self.login = None
        return ['OK']

    def tm_block(self, arg):
        """The logged-in logger's block A or B, or None (then the answer is NG)."""
        if self.login is None or arg not in ('A', 'B'):
            return None
        if arg == 'B' and 'B' not in self.login:
            return None
        return self.login.get(arg, {})

    def tm_p(self, arg):
        block, lg = self.tm_block(arg), self.login
        if block is None:
            return ['NG']
        if 'P' in block:
            return ['\t' + block['P']]
        text = ('P' + arg + lg.get('clock', '2501010000') + ('A' if lg.get('auto') else 'N')
                + block.get('interval', '010M')
                + '%d%02d' % (lg.get('start_mode', 0), lg.get('start_hour', 0)))
        text = text.ljust(38, '0') + lg.get('serial', '000001')[:6].rjust(6, '0')
        text += ('M' if 'B' in lg else 'N') + '%03d' % lg.get('batt', 36)
        return ['\t' + text]

    def tm_th(self, arg):
        block = self.tm_block(arg)
        if block is None:
            return ['NG']
        if 'TH' in block:
            return ['\t' + block['TH']]
        text = 'H' + arg + block.get('first', '0000000000') + block.get('last', '0000000000')
        text = text.ljust(38, '0') + '%05d%02d' % (block.get('count', 0), block.get('chs', 1))
        return ['\t' + text]

    def um_init(self, arg):
        return ['INFO:1', 'INFO:2', 'OK']

    def um_cnum(self, arg):
        sim = self.state.get('sim', ['', '', ''])
        return ['INFO:1', 'INFO:2', '\t' + ','.join(sim)]


COMMANDS = {
    'HL': Dm2.hello, 'Sys.GetVer': Dm2.version, 'Sys.GetCal': Dm2.calendar,
    'Sys.GetBatt': Dm2.batt, 'Sys.GetActMode': Dm2.act_mode, 'Sys.GetCh': Dm2.channel,
    'Sys.Init': Dm2.sys_init, 'Sys.CalBatt': Dm2.ok,
    'Log.GetCount': Dm2.log_count, 'Log.Start': Dm2.log_start, 'Log.GetLog': Dm2.log_get,
    'Log.Clear': Dm2.log_clear,
    'Tm.Login': Dm2.tm_login, 'Tm.Logout': Dm2.tm_logout, 'Tm.CmdP': Dm2.tm_p,
    'Tm.CmdTH': Dm2.tm_th, 'Tm.CmdA': Dm2.ok, 'Tm.CmdN': Dm2.ok,
    'Um.StartAntCheck': Dm2.ok, 'Um.StopAntCheck': Dm2.ok, 'Um.Init': Dm2.um_init,
    'Um.GetCNum': Dm2.um_cnum,
}


def main():
    if len(sys.argv) != 3:
        sys.exit('usage: dm2_stub.py PATH STATE.json')
    link, state_path = sys.argv[1], sys.argv[2]
    dev = Dm2(state_path)
    master, slave = os.openpty()
    tty.setraw(slave)  # our own slave fd stays open: the master survives the client closing
    if os.path.lexists(link):
        os.unlink(link)
    os.symlink(os.ttyname(slave), link)
    parent = os.getppid()
    try:
        buf = b''
        while os.getppid() == parent:  # ends with the test process that started it
            if not select.select([master], [], [], 1.0)[0]:
                continue
            try:
                data = os.read(master, 4096)
            except OSError:
                time.sleep(0.05)
                continue
            buf += data
            while b'\r\n' in buf:
                raw, buf = buf.split(b'\r\n', 1)
                line = raw.decode('utf-8', 'replace').lstrip('\n')
                for i, reply in enumerate(dev.answer(line)):
                    if i:
                        time.sleep(0.05)  # progress lines (INFO:n) come one by one
                    os.write(master, reply.encode('utf-8') + b'\r\n')
    finally:
        if os.path.islink(link):
            os.unlink(link)


if __name__ == '__main__':
    main()
