# Stand-in for an RFID reader with one tag on it: plays the card for the vpcd virtual reader
# in pcscd. Usage: python3 stubs/tag.py 0A1B2C3D (the tag's identifier in hex).
import socket
import sys

uid = bytes.fromhex(sys.argv[1])
vpcd = socket.create_connection(("localhost", 35963)).makefile("rwb")
while True:
    head = vpcd.read(2)
    if len(head) < 2:
        break
    message = vpcd.read(int.from_bytes(head, "big"))
    if message == b"\x04":
        answer = bytes.fromhex("3B80800101")
    elif len(message) == 1:
        continue
    elif message[:4] == bytes.fromhex("FFCA0000"):
        answer = uid + b"\x90\x00"
    else:
        answer = b"\x6D\x00"
    vpcd.write(len(answer).to_bytes(2, "big") + answer)
    vpcd.flush()
