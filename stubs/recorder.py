#!/usr/bin/env python3
"""Stand-in for the CAN recorder on its serial line (the device can't be had here).

Opens a pseudo-terminal and links its slave end at the path given (default /dev/ttyUSB9, where
Mono's SerialPort.GetPortNames() lists it). It keeps a config image (zeros but a device name) and
a clock (it starts at 2000-01-01 00:00:00, as a recorder's with a flat battery), and answers the
frames FF FE <16-bit LE length> <code> 00 <payload> FE FF from that state, printing one line a
request: 0x02 sends the image, 0x03 stores one, 0x04 sends the clock as 4-byte LE seconds, 0x05
sets it; every request from 0x01 to 0x09 is answered with its own code.
"""
import os
import pty
import struct
import sys
import time
import tty

CONFIG_SIZE = 3764  # Marshal.SizeOf(CAN_Record.config_params_t)

image = bytearray(CONFIG_SIZE)
image[0:32] = b"CAN-RECORDER-STUB".ljust(32, b"\0")
clock_offset = 946684800 - int(time.time())  # the device's clock less the host's, in seconds


def frame(code, payload=b""):
    body = bytes([code, 0]) + payload
    return b"\xff\xfe" + struct.pack("<H", len(body) + 6) + body + b"\xfe\xff"


def answer(code, payload):
    global image, clock_offset
    if code == 0x02:
        return frame(code, bytes(image))
    if code == 0x03 and len(payload) == CONFIG_SIZE:
        image = bytearray(payload)
    elif code == 0x04:
        return frame(code, struct.pack("<I", (int(time.time()) + clock_offset) & 0xFFFFFFFF))
    elif code == 0x05 and len(payload) >= 4:
        clock_offset = struct.unpack_from("<I", payload)[0] - int(time.time())
    return frame(code)


def main():
    link = sys.argv[1] if len(sys.argv) > 1 else "/dev/ttyUSB9"
    master, slave = pty.openpty()
    tty.setraw(slave)
    os.symlink(os.ttyname(slave), link + ".new")
    os.replace(link + ".new", link)
    print("recorder stand-in on %s (%s)" % (link, os.ttyname(slave)), flush=True)
    buf = bytearray()
    while True:
        buf += os.read(master, 4096)
        while True:
            start = buf.find(b"\xff\xfe")
            if start < 0:
                del buf[:-1]
                break
            del buf[:start]
            if len(buf) < 4:
                break
            length = struct.unpack_from("<H", buf, 2)[0]
            if length >= 8 and len(buf) < length:
                break
            if length < 8 or buf[length - 2:length] != b"\xfe\xff":
                del buf[:2]  # not a frame: look for the next header
                continue
            code, payload = buf[4], bytes(buf[6:length - 2])
            del buf[:length]
            print("request 0x%02X, %d bytes of payload" % (code, len(payload)), flush=True)
            if 0x01 <= code <= 0x09:
                os.write(master, answer(code, payload))


if __name__ == "__main__":
    main()
