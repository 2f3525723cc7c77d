"""Writes the story cutscenes of the spots (CineInfo rows of make_world_tables.py) as DirectionManager.LoadFile_Merge
reads them: <Name>.bytes lists the scene files of folder <Name>/, each one DirectionGroup (camera still at one point,
the characters shown, subtitles from CineDub). Run: python3 make_cinema.py
"""
import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))


def s(v):  # BinaryWriter.Write(string): 7-bit length, UTF-8
    b, n, out = v.encode('utf-8'), len(v.encode('utf-8')), b''
    while n >= 0x80:
        out += bytes([n & 0x7F | 0x80])
        n >>= 7
    return out + bytes([n]) + b


def move(kind, pos):  # DirectionMove: block time, entire time, type, one point (x y z, time, controller)
    return struct.pack('<?fii', True, 0, kind, 1) + struct.pack('<ffff?', *pos, 0, False)


def character(player, mob, pos):  # DirectionCharacter, shown from the start for the whole scene, no events
    return struct.pack('<?iii ffff ff i', player, 0, mob, 0, *pos, 180, 0, 60, 0)


def scene(world, seconds, characters, speeches):
    return (struct.pack('<iiff', 60, world, seconds, 0) + move(0, (0, 3, -8)) + move(1, (0, 1, 0))
            + struct.pack('<ii', 0, 0) + struct.pack('<i', len(characters)) + b''.join(characters)
            + struct.pack('<i', len(speeches)) + b''.join(struct.pack('<fif', t, dub, 3) for t, dub in speeches)
            + struct.pack('<i', 0))


PLAYER = character(True, 0, (0, 0, 0))
CINEMAS = {  # name: scenes (world = ResSpot row, seconds, characters, subtitles (time, CineDub row))
    'Forest_Start': [scene(1, 6, [PLAYER], [(0.5, 1)])],
    'Forest_Meet': [scene(1, 5, [PLAYER, character(False, 1101, (0, 0, 4))], [(0.5, 2)])],
    'Forest_End': [scene(1, 4, [PLAYER], [])],
    'Golem_Start': [scene(2, 5, [PLAYER], [(0.5, 2)]), scene(2, 5, [character(False, 1201, (0, 0, 5))], [(0.5, 3)])],
    'Golem_End': [scene(2, 4, [PLAYER], [])],
    'Prologue_Battle': [scene(4, 6, [PLAYER], [(0.5, 1)])],
}
for name, scenes in CINEMAS.items():
    os.makedirs(os.path.join(HERE, name), exist_ok=True)
    files = ['Scene%d.bytes' % (i + 1) for i in range(len(scenes))]
    with open(os.path.join(HERE, name + '.bytes'), 'wb') as f:
        f.write(struct.pack('<i', len(files)) + b''.join(s(n) for n in files))
    for n, data in zip(files, scenes):
        with open(os.path.join(HERE, name, n), 'wb') as f:
            f.write(data)
