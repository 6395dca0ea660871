"""A scripted device for the tests: links a pseudo-terminal at argv[1], answers the first bytes it
reads with the bytes of the hex text argv[2] (none when it is empty) and reads the rest unanswered."""
import os
import pty
import sys
import tty

master, slave = pty.openpty()
tty.setraw(slave)
os.symlink(os.ttyname(slave), sys.argv[1] + ".new")
os.replace(sys.argv[1] + ".new", sys.argv[1])
print("ready", flush=True)
os.read(master, 4096)
os.write(master, bytes.fromhex(sys.argv[2]))
while True:
    os.read(master, 4096)
