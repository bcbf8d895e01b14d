#!/usr/bin/env python3
"""Makes the game's placeholder content in Content/ (the original art, fonts and sounds are missing).

Python 3 standard library only. Writes:
  Content/Textures/{Scale7,Invariant,Arcade/Scale2,Engine}/ImageManifest.xml + one PNG per image
  Content/Fonts/{04b25-3,04b25-2,Bitfont}.png + .txt   (glyph sheets for ASCII 32..126)
  Content/Sounds/<name>.wav                             (0.1 s of silence, 16-bit PCM mono 22050 Hz)

Images are flat placeholder boxes (a colour per name) of the sizes the game code implies; strips hold
their frames side by side; masks are opaque where their sprite is; nine-patches have corner = width/3.
The fonts come from the X11 bitmap font "5x7" of Debian's package xfonts-base
(/usr/share/fonts/X11/misc/5x7.pcf.gz), scaled by whole numbers (3 and 2 for 04b25-3/-2, 1 for Bitfont);
04b25-3/-2 get a 1-pixel black drop shadow and one pixel more advance, which the game's
`Spacing = -fontSize` (VacationGame.cs:175) takes back. The door number plates use its "4x6" font.

Re-run (from the repo root, on a machine with the font package):
    apt-get update && apt-get install -y xfonts-base
    python3 tools/make_content.py            # regenerates everything in Content/
    python3 tools/make_content.py --check    # also lists image names the game code asks for
                                             # that no manifest holds, and frame-count mismatches
The generated files are committed, so building the game does not need the package.
"""

import hashlib
import colorsys
import gzip
import os
import re
import struct
import sys
import zlib

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
CONTENT = os.path.join(ROOT, "Content")
SRC = os.path.join(ROOT, "002_Vacation", "src")
PCF_FONT = "/usr/share/fonts/X11/misc/5x7.pcf.gz"
PCF_DIGITS = "/usr/share/fonts/X11/misc/4x6.pcf.gz"

# ----------------------------------------------------------------------------------------------
# Drawing


class Canvas:
    """RGBA pixels in art resolution; saved scaled up by a whole number (nearest neighbour)."""

    def __init__(self, w, h, color=(0, 0, 0, 0)):
        self.w, self.h = w, h
        self.rows = [bytearray(bytes(color) * w) for _ in range(h)]

    def rect(self, x, y, w, h, c):
        x0, y0, x1, y1 = max(0, x), max(0, y), min(self.w, x + w), min(self.h, y + h)
        if x1 <= x0 or y1 <= y0:
            return
        seg = bytes(c) * (x1 - x0)
        for yy in range(y0, y1):
            self.rows[yy][4 * x0:4 * x1] = seg

    def put(self, x, y, c):
        if 0 <= x < self.w and 0 <= y < self.h:
            self.rows[y][4 * x:4 * x + 4] = bytes(c)

    def get(self, x, y):
        return tuple(self.rows[y][4 * x:4 * x + 4])

    def frame(self, x, y, w, h, c, t=1):
        self.rect(x, y, w, t, c)
        self.rect(x, y + h - t, w, t, c)
        self.rect(x, y, t, h, c)
        self.rect(x + w - t, y, t, h, c)

    def disc(self, cx, cy, r, c):
        for yy in range(int(cy - r) - 1, int(cy + r) + 2):
            for xx in range(int(cx - r) - 1, int(cx + r) + 2):
                if (xx + 0.5 - cx) ** 2 + (yy + 0.5 - cy) ** 2 <= r * r:
                    self.put(xx, yy, c)

    def blit(self, src, dx, dy):
        for y in range(src.h):
            for x in range(src.w):
                p = src.get(x, y)
                if p[3]:
                    self.put(dx + x, dy + y, p)

    def scaled(self, s):
        if s == 1:
            return [bytes(r) for r in self.rows]
        out = []
        for r in self.rows:
            line = b"".join(bytes(r[4 * x:4 * x + 4]) * s for x in range(self.w))
            out.extend([line] * s)
        return out


def png_bytes(w, h, rows):
    def chunk(kind, data):
        return struct.pack(">I", len(data)) + kind + data + struct.pack(">I", zlib.crc32(kind + data) & 0xFFFFFFFF)

    best = None
    for filt in (0, 2):  # none / up (whole image); keep the smaller
        raw = bytearray()
        prev = bytes(len(rows[0]))
        for r in rows:
            if filt == 0:
                raw += b"\x00" + r
            else:
                raw += b"\x02" + bytes((a - b) & 0xFF for a, b in zip(r, prev))
            prev = r
        data = zlib.compress(bytes(raw), 9)
        if best is None or len(data) < len(best):
            best = data
    return (b"\x89PNG\r\n\x1a\n" + chunk(b"IHDR", struct.pack(">IIBBBBB", w, h, 8, 6, 0, 0, 0))
            + chunk(b"IDAT", best) + chunk(b"IEND", b""))


def save_png(path, canvas, scale=1):
    rows = canvas.scaled(scale)
    os.makedirs(os.path.dirname(path), exist_ok=True)
    with open(path, "wb") as f:
        f.write(png_bytes(canvas.w * scale, canvas.h * scale, rows))


def color_of(name, sat=(0.55, 0.85), val=(0.75, 0.95)):
    d = hashlib.md5(name.encode()).digest()
    h = d[0] / 255.0
    s = sat[0] + (sat[1] - sat[0]) * d[1] / 255.0
    v = val[0] + (val[1] - val[0]) * d[2] / 255.0
    r, g, b = colorsys.hsv_to_rgb(h, s, v)
    return (int(r * 255), int(g * 255), int(b * 255), 255)


def shade(c, f, alpha=None):
    return (min(255, int(c[0] * f)), min(255, int(c[1] * f)), min(255, int(c[2] * f)), c[3] if alpha is None else alpha)


def mix(c, d, t):
    return tuple(int(c[i] * (1 - t) + d[i] * t) for i in range(4))


CLEAR = (0, 0, 0, 0)
WHITE = (255, 255, 255, 255)
BLACK = (0, 0, 0, 255)
SKIN = (236, 188, 150, 255)

# ----------------------------------------------------------------------------------------------
# Fonts (PCF reader for the X11 bitmap fonts)


def read_pcf(path):
    """Returns (ascent, descent, {code: (left, width, ascent, rows_of_bits)}) for ASCII 32..126."""
    data = gzip.open(path).read() if path.endswith(".gz") else open(path, "rb").read()
    if data[:4] != b"\x01fcp":
        raise ValueError(path + " is not a PCF font")
    count, = struct.unpack("<I", data[4:8])
    toc = {}
    for i in range(count):
        kind, fmt, size, off = struct.unpack("<IIII", data[8 + 16 * i:24 + 16 * i])
        toc[kind] = off

    def table(kind):
        off = toc[kind]
        fmt, = struct.unpack("<I", data[off:off + 4])
        return fmt, (">" if fmt & 4 else "<"), off + 4

    fmt, be, p = table(1 << 2)  # metrics
    metrics = []
    if fmt & 0x100:
        n, = struct.unpack(be + "H", data[p:p + 2]); p += 2
        for _ in range(n):
            l, r, w, a, d = [b - 0x80 for b in data[p:p + 5]]; p += 5
            metrics.append((l, r, w, a, d))
    else:
        n, = struct.unpack(be + "I", data[p:p + 4]); p += 4
        for _ in range(n):
            l, r, w, a, d, _attr = struct.unpack(be + "hhhhhH", data[p:p + 12]); p += 12
            metrics.append((l, r, w, a, d))
    fmt, be, p = table(1 << 3)  # bitmaps
    n, = struct.unpack(be + "I", data[p:p + 4]); p += 4
    offsets = struct.unpack(be + "%dI" % n, data[p:p + 4 * n]); p += 4 * n
    sizes = struct.unpack(be + "4I", data[p:p + 16]); p += 16
    pad = 1 << (fmt & 3)
    msb_bit = bool(fmt & 8)
    bits = data[p:p + sizes[fmt & 3]]
    fmt, be, p = table(1 << 5)  # encodings
    min_c, max_c, min_b, max_b, _default = struct.unpack(be + "5H", data[p:p + 10]); p += 10
    ncols = max_c - min_c + 1
    enc = struct.unpack(be + "%dH" % (ncols * (max_b - min_b + 1)), data[p:p + 2 * ncols * (max_b - min_b + 1)])
    fmt, be, p = table((1 << 8) if (1 << 8) in toc else (1 << 1))  # accelerators
    ascent, descent = struct.unpack(be + "ii", data[p + 8:p + 16])
    glyphs = {}
    for code in range(32, 127):
        if not (min_b == 0 and min_c <= code <= max_c):
            continue
        gi = enc[code - min_c]
        if gi == 0xFFFF:
            continue
        l, r, w, a, d = metrics[gi]
        gw, gh = r - l, a + d
        stride = ((gw + 7) // 8 + pad - 1) // pad * pad
        rows = []
        for y in range(gh):
            line = bits[offsets[gi] + y * stride:offsets[gi] + (y + 1) * stride]
            rows.append([(line[x // 8] >> (7 - x % 8) if msb_bit else line[x // 8] >> (x % 8)) & 1 for x in range(gw)])
        glyphs[code] = (l, w, a, rows)
    return ascent, descent, glyphs


_FONT = None


def font():
    global _FONT
    if _FONT is None:
        if not os.path.exists(PCF_FONT):
            sys.exit("missing %s: apt-get install -y xfonts-base" % PCF_FONT)
        _FONT = read_pcf(PCF_FONT)
    return _FONT


def text_canvas(text, color, shadow=None):
    """Text in the 5x7 font at 1x (used by logos and labels)."""
    asc, desc, g = font()
    adv = g[ord("A")][1]
    c = Canvas(adv * len(text) + (1 if shadow else 0), asc + desc + (1 if shadow else 0))
    for i, ch in enumerate(text):
        l, w, a, rows = g[ord(ch)]
        for gy, row in enumerate(rows):
            for gx, b in enumerate(row):
                if b:
                    x, y = i * adv + l + gx, asc - a + gy
                    if shadow:
                        c.put(x + 1, y + 1, shadow)
    for i, ch in enumerate(text):
        l, w, a, rows = g[ord(ch)]
        for gy, row in enumerate(rows):
            for gx, b in enumerate(row):
                if b:
                    c.put(i * adv + l + gx, asc - a + gy, color)
    return c


def make_font(name, scale, shadow, extra_advance):
    """Glyph sheet: 16 columns, char c in cell (c-32); white glyphs (optional black drop shadow)."""
    asc, desc, g = font()
    cw = max(gl[1] for gl in g.values()) + (1 if shadow else 0)
    ch = asc + desc + (1 if shadow else 0)
    sheet = Canvas(16 * cw, 6 * ch)
    advances = []
    for code in range(32, 127):
        i = code - 32
        ox, oy = (i % 16) * cw, (i // 16) * ch
        l, w, a, rows = g.get(code, g[ord("?")])
        advances.append((w + extra_advance) * scale)
        for pass_color, d in ((BLACK, 1), (WHITE, 0)) if shadow else ((WHITE, 0),):
            for gy, row in enumerate(rows):
                for gx, b in enumerate(row):
                    if b:
                        sheet.put(ox + l + gx + d, oy + asc - a + gy + d, pass_color)
    path = os.path.join(CONTENT, "Fonts", name)
    save_png(path + ".png", sheet, scale)
    with open(path + ".txt", "w") as f:
        f.write("%d %d %d\n" % (cw * scale, ch * scale, asc * scale))
        f.write(" ".join(str(a) for a in advances) + "\n")


# ----------------------------------------------------------------------------------------------
# Image kinds. Each builder returns a Canvas in art pixels for the whole strip.


def box_frame(c, x0, fw, fh, col, i, outline=True):
    body = shade(col, 1.0 if i % 2 == 0 else 0.88)
    c.rect(x0, 0, fw, fh, body)
    if outline and fw > 2 and fh > 2:
        c.frame(x0, 0, fw, fh, shade(col, 0.5))
    # a lighter marker that moves with the frame index, so animation shows on screen
    if fw > 2 and fh > 2:
        c.put(x0 + 1 + i % (fw - 2), 1 + (i // (fw - 2)) % (fh - 2), shade(col, 1.35))


def person_frame(c, x0, fw, fh, col, i):
    out = shade(col, 0.45)
    if fw > fh:  # lying or sitting sideways: head on the left
        hs = max(2, min(4, fh - 1))
        c.rect(x0 + hs, 1, fw - hs, fh - 1, col)
        c.frame(x0 + hs, 1, fw - hs, fh - 1, out)
        c.rect(x0, (fh - hs) // 2, hs, hs, SKIN)
        c.frame(x0, (fh - hs) // 2, hs, hs, out)
        c.put(x0 + hs + 1 + i % max(1, fw - hs - 2), fh // 2, shade(col, 1.35))
        return
    hs = max(2, min(4, fw - 2, fh // 3))
    hx = x0 + (fw - hs) // 2
    c.rect(hx, 0, hs, hs, SKIN)
    c.frame(hx, 0, hs, hs, out)
    c.put(hx + (1 if i % 2 == 0 else hs - 2), 1 if hs > 2 else 0, out)  # an eye that moves with the frame
    c.rect(x0, hs, fw, fh - hs, shade(col, 1.0 if i % 2 == 0 else 0.88))
    c.frame(x0, hs, fw, fh - hs, out)
    if fw > 2 and fh - hs > 2:
        c.put(x0 + 1 + i % (fw - 2), hs + 1, shade(col, 1.35))


def wheel_frame(c, x0, fw, fh, col, i):
    r = min(fw, fh) / 2.0
    cx, cy = x0 + fw / 2.0, fh / 2.0
    c.disc(cx, cy, r, shade(col, 0.35))
    c.disc(cx, cy, r - 1.2, col)
    # a spoke that turns with the frame index
    dx, dy = [(1, 0), (0, 1), (-1, 0), (0, -1)][i % 4]
    for k in range(int(r)):
        c.put(int(cx + dx * k), int(cy + dy * k), shade(col, 0.35))


def ladder(c, fw, fh, col):
    c.rect(0, 0, 1, fh, col)
    c.rect(fw - 1, 0, 1, fh, col)
    for y in range(1, fh, 3):
        c.rect(0, y, fw, 1, shade(col, 0.8))


def ninepatch(c, w, col, fill, bevel=None, round_corners=False):
    k = w // 3
    c.rect(0, 0, w, w, fill)
    c.frame(0, 0, w, w, col, k if fill[3] == 0 else max(1, k // 3))
    if bevel:
        c.frame(1, 1, w - 2, w - 2, bevel)
        if fill[3] == 0 and k > 3:
            c.frame(k - 2, k - 2, w - 2 * k + 4, w - 2 * k + 4, bevel)
    if round_corners:
        for (x, y) in ((0, 0), (w - 1, 0), (0, w - 1), (w - 1, w - 1)):
            c.put(x, y, CLEAR)


def cloud(c, w, col, seed):
    edge = shade(col, 0.82)
    r = w / 3.0
    for (cx, cy, rr) in ((r, r, r), (w - r, r, r), (r, w - r, r), (w - r, w - r, r)):
        c.disc(cx, cy, rr, edge)
    c.rect(int(r), 0, w - 2 * int(r), w, edge)
    c.rect(0, int(r), w, w - 2 * int(r), edge)
    for (cx, cy, rr) in ((r, r, r - 1), (w - r, r, r - 1), (r, w - r, r - 1), (w - r, w - r, r - 1)):
        c.disc(cx, cy, rr, col)
    c.rect(int(r), 1, w - 2 * int(r), w - 2, col)
    c.rect(1, int(r), w - 2, w - 2 * int(r), col)
    if seed:  # a bump on top of the second cloud
        c.disc(w / 2.0, r - 0.5, r - 0.5, col)


def arrow(c, w, direction, col):
    c.disc(w / 2.0, w / 2.0, w / 2.0, (30, 30, 30, 150))
    m = w // 2
    for k in range(w // 3 + 1):
        y = w // 4 + k
        for x in range(m - k, m + k):
            if direction == "up":
                c.put(x, y, col)
            elif direction == "down":
                c.put(x, w - 1 - y, col)
            elif direction == "left":
                c.put(y, x, col)
            else:
                c.put(w - 1 - y, x, col)
    if direction in ("up", "down"):
        c.rect(m - 1, w // 4 if direction == "down" else w // 2, 2, w // 4 + 1, col)
    else:
        c.rect(w // 4 if direction == "right" else w // 2, m - 1, w // 4 + 1, 2, col)


# ----------------------------------------------------------------------------------------------
# The image table. Each entry: (name, frame width, frame height, frames, kind, options) in art
# pixels; the set's scale (or a per-entry "scale") turns them into screen pixels.

ROOM_W, ROOM_H = 128, 42

STREET = ["BeachFront", "MainStreet0", "MainStreet1", "MainStreet2", "MainStreetEnd"]
UPPER = ["MainStreet0-2", "MainStreet1-2", "MainStreetEnd-2", "MainStreet2-2", "MainStreet2-3"]
PIER = ["Pier-2", "Beach-2", "BeachFront-2"]
INDOOR = ["Cafe", "Arcade", "Gallery", "Bookshop", "HotelLobby", "HotelHallway", "LostAndFound",
          "HotelRooms1", "HotelRooms2"]

PEOPLE = {"Girl", "Dad", "Mom", "Brother", "BrotherIceCream", "CafeLady", "Cook", "ChessPlayer1",
          "ChessPlayer2", "ChessPlayerStanding", "HotelClerk", "HotelClerkInCafe", "IceCreamKid",
          "ArcadeKid", "ArcadeOwner", "IceCreamVendor", "Maid", "BookstoreClerk", "GirlReading", "GumGirl",
          "GirlInCar", "BrotherInCar", "DadInCar", "HotDogCartOwner", "DadInFrontOfHotel",
          "MomInFrontOfHotel", "BrotherInFrontOfHotel", "MomInCar", "IceCreamVendorDriving",
          "BaitSeller", "ArtGalleryOwner", "NeighborTanning"}
FIXED_COLORS = {"Girl": (235, 70, 120, 255)}


def backdrop(name):
    c = Canvas(ROOM_W, ROOM_H)
    col = color_of(name, sat=(0.25, 0.45), val=(0.55, 0.75))
    sand, water, deck = (222, 200, 140, 255), (40, 100, 170, 255), (140, 100, 60, 255)
    walk = (150, 150, 145, 255)
    if name in ("Ocean", "Ocean-2"):
        if name == "Ocean":
            c.rect(0, 26, ROOM_W, 16, water)
            c.rect(0, 26, ROOM_W, 1, shade(water, 1.4))
    elif name == "Pier":
        c.rect(0, 28, ROOM_W, 14, water)
        c.rect(0, 28, ROOM_W, 1, shade(water, 1.4))
        c.rect(0, 30, ROOM_W, 9, deck)
        for x in range(4, ROOM_W, 16):
            c.rect(x, 39, 2, 3, shade(deck, 0.7))
    elif name == "Beach":
        c.rect(0, 28, 68, 14, water)
        c.rect(0, 28, 68, 1, shade(water, 1.4))
        c.rect(68, 27, ROOM_W - 68, 15, sand)
    elif name in PIER:
        start = 47 if name == "Pier-2" else 0
        c.rect(start, 35, ROOM_W - start, 4, deck)
        c.rect(start, 35, ROOM_W - start, 1, shade(deck, 1.25))
        for x in range(start + 3, ROOM_W, 14):
            c.rect(x, 39, 2, 3, shade(deck, 0.7))
    elif name in STREET:
        c.rect(0, 6, ROOM_W, 26, col)  # facades; the sky above is drawn behind (transparent)
        for x in range(6, ROOM_W - 8, 24):
            c.rect(x, 10, 8, 6, shade(col, 0.7))
        c.rect(0, 30, ROOM_W, 12, walk)
        c.rect(0, 30, ROOM_W, 1, shade(walk, 1.2))
        if name == "BeachFront":
            c.rect(0, 34, ROOM_W, 8, sand)
    elif name in UPPER:
        top = 0 if name in ("MainStreet2-2", "MainStreet2-3") else 12
        c.rect(0, top, ROOM_W, ROOM_H - top, col)
        if top:
            c.rect(0, top, ROOM_W, 1, shade(col, 0.6))
        for x in range(6, ROOM_W - 8, 24):
            c.rect(x, max(top, 4) + 6, 8, 10, shade(col, 0.7))
    else:  # indoor: opaque wall and floor
        c.rect(0, 0, ROOM_W, ROOM_H, col)
        c.rect(0, 0, ROOM_W, 2, shade(col, 0.7))
        c.rect(0, 31, ROOM_W, 11, shade(col, 0.6))
        c.rect(0, 31, ROOM_W, 1, shade(col, 0.45))
    return c


def car_large(w, h, col):
    c = Canvas(w, h)
    out = shade(col, 0.5)
    c.rect(0, 8, 14, h - 8, col)      # hood
    c.rect(14, 0, w - 16, 2, col)     # roof
    c.rect(14, 0, 2, 10, col)         # pillars; the windows stay clear so the family shows
    c.rect(w - 4, 0, 2, 10, col)
    c.rect(36, 0, 1, 10, col)
    c.rect(0, 10, w, h - 10, col)     # body
    c.rect(0, 10, w, 1, out)
    c.rect(0, h - 1, w, 1, out)
    return c


def ice_cream_truck(w, h, col):
    c = Canvas(w, h)
    c.rect(0, 0, w, 19, col)
    c.frame(0, 0, w, 19, shade(col, 0.5))
    c.rect(2, 3, 8, 6, (170, 220, 240, 255))      # windscreen
    c.rect(14, 4, 20, 6, (250, 240, 200, 255))    # serving hatch
    c.rect(0, 19, 9, 4, shade(col, 0.7))           # bumpers; the wheel wells stay clear
    c.rect(21, 19, 7, 4, shade(col, 0.7))
    c.rect(40, 19, w - 40, 4, shade(col, 0.7))
    return c


def umbrella(w, h, col, pole=(230, 230, 230, 255)):
    c = Canvas(w, h)
    top = max(3, h // 4)
    for y in range(top):
        inset = max(0, (top - 1 - y) * w // (2 * top + 2))
        c.rect(inset, y, w - 2 * inset, 1, col if y % 2 == 0 else shade(col, 0.9))
    c.rect(w // 2, top, 1, h - top, pole)
    return c


def parrot_perch(w, h, col):
    c = Canvas(w, h)
    c.rect(0, 4, w, 2, col)
    c.rect(w // 2 - 1, 4, 2, h - 4, col)
    c.rect(0, h - 1, w, 1, shade(col, 0.7))
    return c


def layer_band(w, h, col, high):
    c = Canvas(w, h)
    for k in range(w):  # a diagonal squiggle on a transparent layer
        y = (k if high else w - 1 - k) * (h - 3) // max(1, w - 1) + 1
        c.rect(k, y, 1, 2, col)
    return c


def music_note(w, h, col):
    c = Canvas(w, h)
    c.rect(0, h - 2, 2, 2, col)
    c.rect(1, 0, 1, h - 1, col)
    c.rect(1, 0, w - 1, 1, col)
    return c


def hills(w, h):
    import math
    c = Canvas(w, h)
    grass, hill, road = (90, 160, 70, 255), (70, 130, 60, 255), (95, 95, 100, 255)
    for x in range(w):
        top = int(10 + 6 * math.sin(x * 2 * math.pi / w) + 3 * math.sin(x * 6 * math.pi / w))
        c.rect(x, top, 1, h - top, hill)
    c.rect(0, 20, w, h - 20, grass)
    c.rect(0, 23, w, 5, road)
    for x in range(0, w, 8):
        c.rect(x, 25, 4, 1, (230, 220, 120, 255))
    return c


def invader_bunker(w, h, col):
    c = Canvas(w, h, col)
    c.rect(0, 0, 2, 5, CLEAR)          # corner chunks cut, and an arch underneath
    c.rect(w - 2, 0, 2, 5, CLEAR)
    c.rect(w // 2 - 4, h - 5, 8, 5, CLEAR)
    return c


def cherry(w, h, col):
    c = Canvas(w, h)
    c.rect(w // 2 - 1, 11, 3, h - 11, (110, 70, 50, 255))
    for (cx, cy, r) in ((5, 6, 5), (11, 5, 5), (8, 3, 4), (8, 8, 5)):
        c.disc(cx, cy, r, col)
    return c


def karate_backdrop(w, h, col, sky_rows):
    c = Canvas(w, h)
    c.rect(0, sky_rows, w, 84 - sky_rows, col)   # the floor line is 82 art down, drawn at Y = -2
    for x in range(4, w, 16):
        c.rect(x, sky_rows + 4, 2, 80 - sky_rows - 4, shade(col, 0.8))
    c.rect(0, 84, w, h - 84, shade(col, 0.55))
    c.rect(0, 84, w, 1, shade(col, 0.4))
    if sky_rows:
        c.rect(0, sky_rows, w, 2, shade(col, 0.7))
    return c


def karate_edge(w, h, col, door_left):
    c = karate_backdrop(w, h, col, 0)
    c.rect(8 if door_left else w - 24, 40, 16, 44, shade(col, 0.35))
    return c


HERO_SLIDE = {6, 7}


def hero_strip(fw, fh, n, col, mode):
    """mode: sprite / body (HeroRunMask) / attack (HeroAttackMask, only where a strike lands)."""
    c = Canvas(fw * n, fh)
    for i in range(n):
        x0 = i * fw
        if i in HERO_SLIDE:
            body = (x0, 7, fw, 5)
        else:
            body = (x0 + 3, 0, 6, fh)
        if mode == "attack":
            if i in (3, 4):
                c.rect(x0 + 9, 3, 3, 3, WHITE)     # punch
            elif i == 7:
                c.rect(x0 + 9, 8, 3, 3, WHITE)     # slide kick
            elif i == 8:
                c.rect(x0 + 9, 5, 3, 3, WHITE)     # jump kick
            continue
        fill = WHITE if mode == "body" else shade(col, 1.0 if i % 2 == 0 else 0.88)
        c.rect(*body, fill)
        if mode == "sprite":
            c.frame(*body, shade(col, 0.5))
            if i not in HERO_SLIDE:
                c.rect(x0 + 4, 0, 4, 3, SKIN)
            if i in (3, 4):
                c.rect(x0 + 9, 3, 3, 2, SKIN)
            if i in (7, 8):
                c.rect(x0 + 9, 8 if i == 7 else 5, 3, 2, shade(col, 0.5))
    return c


def polearm_strip(fw, fh, n, col, mask):
    c = Canvas(fw * n, fh)
    spear = WHITE if mask else (200, 200, 210, 255)
    for i in range(n):
        x0 = i * fw
        if not mask and i != 4:
            c.rect(x0 + 4, 0, 9, fh, shade(col, 1.0 if i % 2 == 0 else 0.88))
            c.frame(x0 + 4, 0, 9, fh, shade(col, 0.5))
            c.rect(x0 + 6, 0, 5, 4, SKIN)
        elif not mask:
            c.rect(x0 + 1, fh - 5, fw - 2, 5, shade(col, 0.7))   # fallen
        if i in (0, 1):
            c.rect(x0 + 13, 0, 2, fh, spear)      # upright, behind the body
        elif i == 2:
            c.rect(x0, 11, 10, 2, spear)          # low thrust
        elif i == 3:
            c.rect(x0, 4, 10, 2, spear)           # high thrust
    return c


def oxcart(w, h, col, mask):
    c = Canvas(w, h)
    if mask:
        c.rect(0, 0, w, 9, WHITE)                 # blocks high: the body, not the gap under it
        return c
    c.rect(0, 0, w, 10, col)
    c.frame(0, 0, w, 10, shade(col, 0.5))
    for cx in (6, w - 7):
        c.disc(cx + 0.5, h - 4, 4, (90, 60, 40, 255))
    return c


def table_img(w, h, col, part):
    c = Canvas(w, h)
    if part == "bg":
        c.rect(4, 2, 2, h - 2, shade(col, 0.6))
        c.rect(w - 6, 2, 2, h - 2, shade(col, 0.6))
        return c
    fill = WHITE if part == "mask" else col
    c.rect(0, 0, w, 2, fill)
    c.rect(1, 2, 2, h - 2, fill)
    c.rect(w - 3, 2, 2, h - 2, fill)
    return c


def jaw_strip(fw, fh, col):
    c = Canvas(fw * 2, fh)
    for i in range(2):
        x0 = i * fw
        c.rect(x0 + fw // 2 - 2, 0, 4, 5, shade(col, 0.7))    # hub under the line point (8,0)
        c.rect(x0 + 2, 5, fw - 4, 3, col)
        if i == 0:   # open: two prongs apart
            c.rect(x0 + 1, 5, 3, fh - 5, col)
            c.rect(x0 + fw - 4, 5, 3, fh - 5, col)
        else:        # closed: prongs together
            c.rect(x0 + 5, 5, 3, fh - 5, col)
            c.rect(x0 + fw - 8, 5, 3, fh - 5, col)
    return c


def logo(text, col):
    t = text_canvas(text, WHITE, BLACK)
    c = Canvas(t.w + 8, t.h + 6, shade(col, 0.6))
    c.frame(0, 0, c.w, c.h, col, 2)
    c.blit(t, 4, 3)
    return c


def digit_plate(d):
    asc, desc, g = read_pcf(PCF_DIGITS)
    l, w, a, rows = g[ord(str(d))]
    c = Canvas(4, 7, (225, 200, 120, 255))
    for gy, row in enumerate(rows):
        for gx, b in enumerate(row):
            if b:
                c.put(l + gx, 1 + asc - a + gy, (60, 40, 20, 255))
    return c


# Set name -> (folder, default scale)
SETS = {
    "Scale7": ("Textures/Scale7", 7),
    "Invariant": ("Textures/Invariant", 1),
    "Arcade": ("Textures/Arcade/Scale2", 2),
    "Engine": ("Textures/Engine", 1),
}

IMAGES = []  # (set, name, fw, fh, frames, scale, builder(fw, fh, frames, color) -> Canvas)


def add(set_name, name, fw, fh, frames=1, scale=None, build=None):
    IMAGES.append((set_name, name, fw, fh, frames, scale if scale is not None else SETS[set_name][1], build))


def strip(kind="box"):
    def b(fw, fh, n, col, name=None):
        c = Canvas(fw * n, fh)
        for i in range(n):
            if kind == "person":
                person_frame(c, i * fw, fw, fh, col, i)
            elif kind == "wheel":
                wheel_frame(c, i * fw, fw, fh, col, i)
            elif kind == "mask":
                c.rect(i * fw, 0, fw, fh, WHITE)
            else:
                box_frame(c, i * fw, fw, fh, col, i)
        return c
    return b


def only(fn):
    return lambda fw, fh, n, col: fn(fw, fh, col)


# --- Scale7: room backdrops (128x42 art). The street rooms get the sky colour drawn behind them.
for _n in ["Ocean", "Ocean-2", "Pier", "Pier-2", "Beach", "Beach-2", "BeachFront", "BeachFront-2"] + \
          STREET[1:] + UPPER + INDOOR:
    add("Scale7", _n, ROOM_W, ROOM_H, build=(lambda nm: lambda fw, fh, n, col: backdrop(nm))(_n))

# --- Scale7: animated (frame size art, frames = highest index used + 1)
for _n, _w, _h, _f in [
        ("Girl", 7, 12, 6), ("Dad", 9, 19, 2), ("Mom", 9, 14, 4), ("Brother", 6, 9, 4),
        ("BrotherIceCream", 6, 9, 6), ("CafeLady", 8, 14, 3), ("Cook", 9, 19, 7),
        ("ChessPlayer1", 9, 15, 2), ("ChessPlayer2", 9, 15, 2), ("ChessPlayerStanding", 8, 15, 2),
        ("HotelClerk", 9, 19, 9), ("HotelClerkInCafe", 8, 17, 2), ("IceCreamKid", 7, 12, 2),
        ("ArcadeKid", 7, 12, 7), ("ArcadeOwner", 9, 19, 1), ("IceCreamVendor", 7, 9, 1), ("Maid", 9, 17, 2),
        ("BookstoreClerk", 7, 13, 4), ("GirlReading", 11, 9, 3), ("GumGirl", 7, 13, 2),
        ("GirlInCar", 7, 8, 2), ("BrotherInCar", 6, 7, 2), ("DadInCar", 10, 10, 2)]:
    add("Scale7", _n, _w, _h, _f, build=strip("person"))
for _n, _w, _h, _f in [
        ("Cat", 10, 9, 8), ("Seagull", 10, 8, 9), ("BoxFan", 9, 10, 2), ("GumBubble", 6, 6, 3),
        ("Mouse", 7, 7, 2), ("CabinetFaceInvaders", 12, 18, 2), ("CabinetBadger", 12, 19, 2),
        ("CabinetKarate", 14, 16, 2), ("CabinetJaw", 14, 16, 1), ("WallSwitch", 3, 6, 2),
        ("WindowSideRight", 7, 18, 2), ("WindowOutside", 16, 18, 2)]:
    add("Scale7", _n, _w, _h, _f, build=strip())
for _n, _w, _h, _f in [("BeachBall", 8, 7, 9), ("CarWheel", 14, 13, 2), ("IceCreamTruckWheel", 12, 11, 2)]:
    add("Scale7", _n, _w, _h, _f, build=strip("wheel"))
# One frame: the code's frame size is the whole image (IceCreamTruck.cs:18-21).
add("Scale7", "IceCreamTruck", 44, 26, build=only(ice_cream_truck))

# --- Scale7: stills
for _n, _w, _h in [
        ("HotDogCartOwner", 9, 17), ("DadInFrontOfHotel", 9, 19), ("MomInFrontOfHotel", 8, 17),
        ("BrotherInFrontOfHotel", 6, 9), ("MomInCar", 8, 9), ("IceCreamVendorDriving", 7, 9)]:
    add("Scale7", _n, _w, _h, build=strip("person"))
add("Scale7", "CarLarge", 64, 24, build=only(car_large))
add("Scale7", "StairsUp", 8, 24, build=only(lambda w, h, col: (lambda c: (ladder(c, w, h, col), c)[1])(Canvas(w, h))))
add("Scale7", "StairsDown", 8, 12, build=only(lambda w, h, col: (lambda c: (ladder(c, w, h, col), c)[1])(Canvas(w, h))))
add("Scale7", "HotDogUmbrella", 14, 14, build=only(umbrella))
add("Scale7", "Umbrella", 12, 16, build=only(umbrella))
add("Scale7", "ParrotPerch", 4, 18, build=only(parrot_perch))
add("Scale7", "PizzaKetchup", 10, 10, build=only(lambda w, h, col: layer_band(w, h, (210, 30, 30, 255), True)))
add("Scale7", "PizzaMustard", 10, 10, build=only(lambda w, h, col: layer_band(w, h, (240, 200, 20, 255), False)))
add("Scale7", "MusicNote", 3, 4, build=only(lambda w, h, col: music_note(w, h, (250, 250, 120, 255))))
add("Scale7", "Cloud1", 12, 12, build=only(lambda w, h, col: (lambda c: (cloud(c, w, (245, 248, 252, 235), 0), c)[1])(Canvas(w, h))))
add("Scale7", "Cloud2", 12, 12, build=only(lambda w, h, col: (lambda c: (cloud(c, w, (235, 240, 248, 235), 1), c)[1])(Canvas(w, h))))
add("Scale7", "DoorOpen", 12, 18, build=only(lambda w, h, col: (lambda c: (c.rect(0, 0, w, h, (40, 30, 30, 255)), c.frame(0, 0, w, h, (120, 90, 60, 255)), c)[2])(Canvas(w, h))))
for _d in (1, 2, 3):
    add("Scale7", "DoorNo%d" % _d, 4, 7, build=(lambda d: lambda fw, fh, n, col: digit_plate(d))(_d))
for _n, _w, _h in [
        # doors (exterior doors share DoorOpen's size, since a propped door swaps the images)
        ("Door", 12, 18), ("DoorArcade", 12, 18), ("DoorHotel", 12, 18),
        ("InteriorDoor", 10, 17), ("InteriorDoorArcade", 10, 17), ("InteriorDoorHotel", 10, 17),
        ("DoorstopOnDoor", 4, 2),
        # intro car
        ("CarBackground", 40, 6),
        # street and beach props
        ("ChairLeft", 5, 10), ("CafeTable", 12, 7), ("ChairRight", 5, 10), ("Crackers", 4, 2),
        ("GallerySign", 10, 5), ("LostAndFoundSign", 10, 4), ("HotelSign", 16, 6), ("HotDogCart", 20, 10),
        ("WindowSill", 12, 2), ("Balcony", 36, 8), ("KetchupBox", 4, 3), ("MustardBox", 4, 3),
        ("IceCreamTruckSpeaker", 5, 4), ("Bench", 16, 9), ("IceCreamHolder", 4, 4), ("Trashcan", 8, 10),
        ("TackleBox", 8, 6), ("BaitBucket", 5, 5), ("Radio", 8, 5), ("Nail", 2, 2), ("FishingBobber", 3, 3),
        ("Kite", 7, 6), ("Raft", 17, 4), ("ChessPiece", 2, 3), ("BirdShit", 2, 2),
        ("UmbrellaShadow", 14, 2), ("BeachTowel", 14, 2),
        # cafe
        ("CafeStorage", 12, 10), ("CafeBowl", 4, 2), ("PaintingBeach", 14, 9), ("CafeCounter", 44, 9),
        ("CafeStool", 4, 6), ("CafeCounterDoorClosed", 3, 9), ("CafeCounterDoorOpen", 3, 13),
        ("CafeCupboard", 9, 12), ("Flowers", 4, 6), ("SodaMachine", 6, 8), ("CleaningSolution", 3, 5),
        # hotel, gallery, bookshop
        ("Telephone", 4, 3), ("Bookshelf", 14, 20), ("Bookshelf2", 14, 20), ("ArtPlacard", 5, 2),
        ("PizzaBox", 10, 10), ("ArtPodium", 8, 12), ("Bed", 24, 10), ("LostAndFoundTable", 24, 9),
        # inventory items
        ("BeachTowelItem", 4, 4), ("BedSheetRope", 3, 10), ("CrackerItem", 2, 2), ("Doorstop", 3, 2),
        ("FishingLine", 3, 4), ("GumOnBench", 2, 1), ("GumItem", 2, 2), ("IceCreamCone", 2, 4),
        ("KetchupPacket", 2, 2), ("MustardPacket", 2, 2), ("KiteItem", 6, 6), ("Key", 3, 2),
        ("PizzaBoxAsItem", 10, 10), ("RaftItem", 4, 3), ("Sardine", 4, 2), ("SciFiBook", 3, 2),
        ("Sculpture", 4, 7), ("SodaCup", 2, 3), ("SpareBedSheet", 4, 3), ("SuntanLotion", 2, 4),
        ("UmbrellaItem", 2, 10)]:
    add("Scale7", _n, _w, _h, build=strip())

# --- Scale7: images of the classes the first commit lacked (written alongside this script; frame
# sizes and counts as those classes use them)
for _n, _w, _h, _f in [("BaitSeller", 8, 15, 7), ("ArtGalleryOwner", 8, 16, 7), ("NeighborTanning", 18, 7, 5)]:
    add("Scale7", _n, _w, _h, _f, build=strip("person"))
add("Scale7", "Parrot", 6, 8, 5, build=strip())
for _n, _w, _h in [("ChessGame", 10, 2), ("HotelDesk", 20, 9), ("CatCushion", 8, 2), ("BookshopCounter", 20, 9),
                   ("ArtPainting1", 12, 10), ("ArtPainting2", 10, 12)]:
    add("Scale7", _n, _w, _h, build=strip())

# --- Invariant (1x; scaled by the code)
add("Invariant", "Hills", 64, 40, build=lambda fw, fh, n, col: hills(fw, fh))
for _n, _d in [("ArrowUp", "up"), ("ArrowDown", "down"), ("ArrowLeft", "left"), ("ArrowRight", "right"),
               ("ArrowBack", "left")]:
    add("Invariant", _n, 12, 12, build=(lambda d, nm: lambda fw, fh, n, col: (lambda c: (
        arrow(c, fw, d, (255, 255, 255, 230) if nm != "ArrowBack" else (255, 200, 120, 230)), c)[1])(Canvas(fw, fh)))(_d, _n))
add("Invariant", "FireButton", 12, 12, build=lambda fw, fh, n, col: (lambda c: (
    c.disc(6, 6, 6, (30, 30, 30, 150)), c.disc(6, 6, 4, (230, 60, 50, 230)), c)[2])(Canvas(fw, fh)))
add("Invariant", "PopupOutlineNinePatch", 21, 21, build=lambda fw, fh, n, col: (lambda c: (
    ninepatch(c, fw, (230, 230, 230, 255), (20, 20, 40, 235), (120, 120, 160, 255)), c)[1])(Canvas(fw, fh)))
add("Invariant", "LeaderboardNinePatch", 21, 21, build=lambda fw, fh, n, col: (lambda c: (
    ninepatch(c, fw, (250, 210, 90, 255), (30, 20, 10, 235), (160, 120, 40, 255)), c)[1])(Canvas(fw, fh)))

# --- Arcade\Scale2 (readable; masks are made from these). Scale 2, Karate and Jaw sprites 3,
# logos and Karate backdrops 1 (drawn scaled by the code).
add("Arcade", "ArcadeOutline", 42, 42, build=lambda fw, fh, n, col: (lambda c: (
    ninepatch(c, fw, (90, 90, 110, 255), CLEAR, (170, 170, 200, 255)), c)[1])(Canvas(fw, fh)))
add("Arcade", "JawOutline", 42, 42, build=lambda fw, fh, n, col: (lambda c: (
    ninepatch(c, fw, (120, 60, 40, 255), CLEAR, (220, 150, 90, 255)), c)[1])(Canvas(fw, fh)))
for _n, _t in [("FaceInvadersLogo", "FACE INVADERS"), ("BadgerLogo", "BADGER"), ("KarateBattleLogo", "KARATE BATTLE!")]:
    add("Arcade", _n, 0, 0, scale=1, build=(lambda t, nm: lambda fw, fh, n, col: logo(t, color_of(nm)))(_t, _n))
# Face Invaders
add("Arcade", "Invaders", 10, 8, 6, build=strip())
add("Arcade", "InvaderBomb", 2, 6, 2, build=strip())
add("Arcade", "InvaderUFO", 18, 7, 2, build=strip())
add("Arcade", "InvaderPlayer", 13, 8, build=strip())
add("Arcade", "InvaderShot", 1, 4, build=strip())
add("Arcade", "InvaderBunker", 22, 15, build=only(invader_bunker))  # cut in 2x5-art chunks
# Badger
add("Arcade", "BadgerPlayer", 10, 10, 8, build=strip())
add("Arcade", "BadgerCarLeft", 16, 12, 2, build=strip())
add("Arcade", "BadgerCarRight", 16, 12, 2, build=strip())
for _n in ("BadgerLog", "BadgerLogSubmerging", "BadgerLogSubmerging2"):
    add("Arcade", _n, 36, 10, build=strip())   # width divisible by 3: start, middle, end slices
add("Arcade", "BadgerDen", 14, 14, build=strip())
add("Arcade", "BadgerDenOccupied", 14, 14, build=strip())
add("Arcade", "BadgerLife", 7, 7, build=strip())
# Karate BATTLE! (sprites x3)
add("Arcade", "HeroRun", 12, 12, 9, scale=3, build=lambda fw, fh, n, col: hero_strip(fw, fh, n, col, "sprite"))
add("Arcade", "HeroRunMask", 12, 12, 9, scale=3, build=lambda fw, fh, n, col: hero_strip(fw, fh, n, col, "body"))
add("Arcade", "HeroAttackMask", 12, 12, 9, scale=3, build=lambda fw, fh, n, col: hero_strip(fw, fh, n, col, "attack"))
add("Arcade", "EnemyGray", 12, 12, 6, scale=3, build=strip("person"))
add("Arcade", "EnemyPolearm", 16, 16, 5, scale=3, build=lambda fw, fh, n, col: polearm_strip(fw, fh, n, col, False))
add("Arcade", "PolearmMask", 16, 16, 5, scale=3, build=lambda fw, fh, n, col: polearm_strip(fw, fh, n, col, True))
add("Arcade", "BreakableCrate", 10, 10, scale=3, build=strip())
add("Arcade", "LargeJarCracked", 8, 12, scale=3, build=strip())
add("Arcade", "UnbreakableCrate", 12, 12, scale=3, build=strip())
add("Arcade", "OxCart", 30, 16, scale=3, build=lambda fw, fh, n, col: oxcart(fw, fh, col, False))
add("Arcade", "OxCartMask", 30, 16, scale=3, build=lambda fw, fh, n, col: oxcart(fw, fh, col, True))
add("Arcade", "TableFG", 20, 8, scale=3, build=lambda fw, fh, n, col: table_img(fw, fh, col, "fg"))
add("Arcade", "TableBG", 20, 8, scale=3, build=lambda fw, fh, n, col: table_img(fw, fh, color_of("TableFG"), "bg"))
add("Arcade", "TableMask", 20, 8, scale=3, build=lambda fw, fh, n, col: table_img(fw, fh, col, "mask"))
add("Arcade", "KarateFlowers", 4, 5, scale=3, build=strip())
add("Arcade", "Oranges", 6, 3, scale=3, build=strip())
add("Arcade", "CherryBlossom", 16, 24, scale=3, build=only(lambda w, h, col: cherry(w, h, (240, 170, 200, 255))))
add("Arcade", "KarateLife", 7, 7, scale=3, build=strip())
add("Arcade", "Backdrop", 48, 96, scale=1, build=only(lambda w, h, col: karate_backdrop(w, h, col, 0)))
add("Arcade", "BackdropCourtyard", 48, 96, scale=1, build=only(lambda w, h, col: karate_backdrop(w, h, col, 40)))
add("Arcade", "BackdropInteriorStart", 40, 96, scale=1, build=only(lambda w, h, col: karate_edge(w, h, col, True)))
add("Arcade", "BackdropInteriorEnd", 40, 96, scale=1, build=only(lambda w, h, col: karate_edge(w, h, col, False)))
# The Jaw (x3)
add("Arcade", "Jaw", 17, 17, 2, scale=3, build=lambda fw, fh, n, col: jaw_strip(fw, fh, (190, 190, 200, 255)))
add("Arcade", "MouseInJaw", 8, 6, scale=3, build=strip())
add("Arcade", "JawBackdrop", 30, 30, scale=1, build=lambda fw, fh, n, col: (lambda c: (
    ninepatch(c, fw, (60, 40, 90, 255), (25, 20, 45, 255), (110, 80, 150, 255)), c)[1])(Canvas(fw, fh)))
add("Arcade", "RodLeftRight", 12, 12, scale=1, build=lambda fw, fh, n, col: (lambda c: (
    ninepatch(c, fw, (90, 90, 90, 255), (170, 170, 170, 255)), c)[1])(Canvas(fw, fh)))
add("Arcade", "RodUpDown", 12, 12, scale=1, build=lambda fw, fh, n, col: (lambda c: (
    ninepatch(c, fw, (90, 90, 90, 255), (170, 170, 170, 255)), c)[1])(Canvas(fw, fh)))

# --- Engine images (CONTRACT.md)


def nostatic_logo(fw, fh, n, col):
    c = Canvas(fw, fh, (16, 16, 24, 255))
    c.frame(0, 0, fw, fh, (240, 240, 240, 255), 6)
    c.frame(12, 12, fw - 24, fh - 24, (90, 170, 230, 255), 3)
    for k in range(7):  # a row of "static" bars
        c.rect(60 + k * 44, 50, 24, 40, (90 + k * 20, 170, 230 - k * 15, 255))
    return c


add("Engine", "NostaticLogo", 420, 140, build=nostatic_logo)
add("Engine", "SpeechBubble", 15, 15, build=lambda fw, fh, n, col: (lambda c: (
    ninepatch(c, fw, (40, 40, 40, 255), (255, 255, 255, 240), round_corners=True), c)[1])(Canvas(fw, fh)))
add("Engine", "MenuNinePatch", 15, 15, build=lambda fw, fh, n, col: (lambda c: (
    ninepatch(c, fw, (220, 220, 230, 255), (20, 30, 60, 235), round_corners=True), c)[1])(Canvas(fw, fh)))
add("Engine", "ButtonNinePatch", 15, 15, build=lambda fw, fh, n, col: (lambda c: (
    ninepatch(c, fw, (240, 240, 240, 255), (70, 80, 110, 255), round_corners=True), c)[1])(Canvas(fw, fh)))
add("Engine", "TouchButton", 48, 48, build=lambda fw, fh, n, col: (lambda c: (
    c.disc(24, 24, 24, (240, 240, 240, 200)), c.disc(24, 24, 20, (60, 60, 70, 170)), c)[2])(Canvas(fw, fh)))
add("Engine", "WhitePixel", 1, 1, build=lambda fw, fh, n, col: Canvas(1, 1, WHITE))

# ----------------------------------------------------------------------------------------------
# Sounds: every name the game registers with AddSound (56).

SOUNDS = """GlassBreak MenuSelect MenuMove MenuBack DefaultItem Step Bounce BeachWaves Seagull1 Seagull2
BeachBall Splash Ladder OpenDoor LockedDoor OpenWindow Arcade Row DoorKnock Meow1 Meow2 Mouse Lotion
Splat GumPop GumBlow Parrot Bomba Static CarDrive MotorServo SodaFountain BoxFan SlideObject Crunch
IceCream CoinInsert DoorUnlock PhoneDial InvaderMove1 InvaderMove2 InvaderShoot InvaderExplode
InvaderUFO BadgerPlayerMove BadgerPlayerSplat BadgerPlayerSplash BadgerPlayerGoal BadgerTimeWarning
AsianSomethingBleep KarateDie KarateEnemyDie KarateJump KarateLand KaratePunch KarateSmash""".split()


def silent_wav(seconds=0.1, rate=22050):
    n = int(seconds * rate)
    data = bytes(2 * n)
    return (b"RIFF" + struct.pack("<I", 36 + len(data)) + b"WAVE"
            + b"fmt " + struct.pack("<IHHIIHH", 16, 1, 1, rate, rate * 2, 2, 16)
            + b"data" + struct.pack("<I", len(data)) + data)


# ----------------------------------------------------------------------------------------------


def write_images():
    counts = {}
    manifests = {s: [] for s in SETS}
    for set_name, name, fw, fh, frames, scale, build in IMAGES:
        folder = os.path.join(CONTENT, SETS[set_name][0])
        col = FIXED_COLORS.get(name) or (color_of(name) if name in PEOPLE or set_name != "Scale7"
                                         else color_of(name, sat=(0.35, 0.7), val=(0.6, 0.85)))
        canvas = build(fw, fh, frames, col)
        if fw and canvas.w != fw * frames:
            raise AssertionError("%s: strip is %d wide, expected %d" % (name, canvas.w, fw * frames))
        save_png(os.path.join(folder, name + ".png"), canvas, scale)
        attrs = ' Name="%s" File="%s.png"' % (name, name)
        if frames > 1:
            attrs += ' FrameWidth="%d" FrameHeight="%d"' % (fw * scale, fh * scale)
        manifests[set_name].append("  <Image%s />" % attrs)
    for set_name, lines in manifests.items():
        path = os.path.join(CONTENT, SETS[set_name][0], "ImageManifest.xml")
        with open(path, "w", newline="\n") as f:
            f.write('<?xml version="1.0" encoding="utf-8"?>\n<ImageManifest>\n' + "\n".join(lines) + "\n</ImageManifest>\n")
        counts[set_name] = len(lines)
    return counts


def write_fonts():
    make_font("04b25-3", 3, shadow=True, extra_advance=1)  # the game sets Spacing = -3 (VacationGame.cs:175)
    make_font("04b25-2", 2, shadow=True, extra_advance=1)  # and Spacing = -2
    make_font("Bitfont", 1, shadow=False, extra_advance=0)  # drawn with FontScale 2


def write_sounds():
    folder = os.path.join(CONTENT, "Sounds")
    os.makedirs(folder, exist_ok=True)
    wav = silent_wav()
    for s in SOUNDS:
        with open(os.path.join(folder, s + ".wav"), "wb") as f:
            f.write(wav)


IMAGE_CALL = re.compile(
    r'(?:GetImage|SimpleObject|PixDrawable|ImageElement|Door|DoorstopDoor|NumberedDoor|SideWindow|ChessPlayer|'
    r'BadgerCar|SlideBreakableObstacle|ArtPainting|InteractableEntity|InventoryItem|ItemContainer|'
    r'ArcadeGameState|ScalableTouchButton|base)\s*\(\s*(?:"[^"]*"\s*,\s*)*"([A-Za-z][A-Za-z0-9_-]*)"')


def check():
    """Lists image-like names in the game code that no manifest holds, and animation frame counts
    (highest index in AddSequence + 1, per file) above a strip's frame count."""
    have = {n: (fw, fh, fr, sc) for _, n, fw, fh, fr, sc, _ in IMAGES}
    not_images = {"FaceInvaders", "Badger", "Karate", "KarateBattle", "TheJaw"}  # game-state names
    missing = {}
    for fn in sorted(os.listdir(SRC)):
        if not fn.endswith(".cs"):
            continue
        text = open(os.path.join(SRC, fn), encoding="utf-8", errors="replace").read()
        for m in IMAGE_CALL.finditer(text):
            if m.group(1) not in have and m.group(1) not in not_images:
                missing.setdefault(m.group(1), []).append(fn)
        for m in re.finditer(r'new\s+(?:PixelEngine\.)?PixAnimation\s*\(\s*(?:PixelEngine\.)?Pix(?:el)?Game\.Instance\.GetImage\(\s*"([^"]+)"', text):
            name = m.group(1)
            rest = text[m.end():m.end() + 3000]
            nxt = re.search(r"new\s+(?:PixelEngine\.)?PixAnimation", rest)
            if nxt:
                rest = rest[:nxt.start()]
            used = [int(x) for s in re.findall(r"AddSequence\s*\([^,]+,\s*new\s*(?:int)?\s*\[\s*\d*\s*\]\s*\{([^}]*)\}", rest)
                    for x in re.findall(r"\d+", s)]
            if name in have and used and max(used) + 1 > have[name][2]:
                print("frames: %s uses frame %d but has %d (%s)" % (name, max(used), have[name][2], fn))
    for n, files in sorted(missing.items()):
        print("not in a manifest: %-24s %s" % (n, ", ".join(sorted(set(files)))))


def main():
    counts = write_images()
    write_fonts()
    write_sounds()
    total = 0
    for dp, _, fs in os.walk(CONTENT):
        total += sum(os.path.getsize(os.path.join(dp, f)) for f in fs)
    print("images per manifest: " + ", ".join("%s %d" % kv for kv in counts.items()))
    print("fonts: 04b25-3, 04b25-2, Bitfont; sounds: %d; Content/ total %d bytes" % (len(SOUNDS), total))
    if "--check" in sys.argv:
        check()


if __name__ == "__main__":
    main()
