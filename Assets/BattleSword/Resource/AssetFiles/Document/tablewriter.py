"""Writes Document/<Name>.bytes tables as TextAssetReader reads them (little-endian).

File: int32 row count, then the rows. Row: the columns in the order the record's Read takes
them; the first column is always the row index (BS_BASE_DATA.Load).
Column codes: 'i' int32, 'l' int64, 's' string (int32 byte count, UTF-8 bytes, a zero byte).
"""
import os
import struct

HERE = os.path.dirname(os.path.abspath(__file__))


def i32(v):
    return struct.pack('<i', int(v))


def i64(v):
    return struct.pack('<q', int(v))


def s(v):
    b = ('' if v is None else str(v)).encode('utf-8') + b'\0'
    return i32(len(b)) + b


CODES = {'i': i32, 'l': i64, 's': s}


def row(fmt, values):
    fmt = fmt.replace(' ', '')
    if len(fmt) != len(values):
        raise ValueError('%d columns for format of %d: %r' % (len(values), len(fmt), values[:3]))
    return b''.join(CODES[c](v) for c, v in zip(fmt, values))


def write(name, fmt, rows, folder=HERE):
    """Writes <folder>/<name>.bytes; fmt holds one code per column (spaces ignored)."""
    data = i32(len(rows)) + b''.join(row(fmt, r) for r in rows)
    with open(os.path.join(folder, name + '.bytes'), 'wb') as f:
        f.write(data)


def set_texts(texts, lo, hi, language='English'):
    """Replaces the numeric keys lo..hi of Language/<language>.txt with texts {key: text}."""
    path = os.path.join(HERE, '..', 'Language', language + '.txt')
    lines = open(path, encoding='utf-8').read().splitlines()
    keep = [l for l in lines if not (l.split(' = ')[0].isdigit() and lo <= int(l.split(' = ')[0]) <= hi)]
    keep += ['%d = %s' % (k, texts[k]) for k in sorted(texts)]
    with open(path, 'w', encoding='utf-8', newline='\n') as f:
        f.write('\n'.join(keep) + '\n')
