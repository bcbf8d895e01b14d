#!/usr/bin/env python3
"""Makes the game's placeholder content in Content/ (the original art, fonts and sounds are missing).

Python 3 standard library only. Writes:
  Content/Textures/{Scale7,Invariant,Arcade/Scale2,Engine}/ImageManifest.xml + one PNG per image
  Content/Fonts/{04b25-3,04b25-2,Bitfont}.png + .txt   (glyph sheets for ASCII 32..126)
  Content/Sounds/<name>.wav                             (0.1 s of silence, 16-bit PCM mono 22050 Hz)

Images are blank placeholders: a flat box of one colour per name, of the size the game code implies;
strips hold their frames side by side; masks are opaque where their sprite is (white); nine-patches have
corner = width/3, and the arcade screens' outlines leave their centre clear for the game drawn inside.
The fonts come from the X11 bitmap font "5x7" of Debian's package xfonts-base
(/usr/share/fonts/X11/misc/5x7.pcf.gz), scaled by whole numbers (3 and 2 for 04b25-3/-2, 1 for Bitfont);
04b25-3/-2 get a 1-pixel black drop shadow and one pixel more advance, which the game's
`Spacing = -fontSize` (VacationGame.cs:175) takes back.

Re-run (from the repo root, on a machine with the font package):
    apt-get update && apt-get install -y xfonts-base
    python3 tools/make_content.py            # regenerates everything in Content/
    python3 tools/make_content.py --check    # also lists image names the game code asks for
                                             # that no manifest holds, and frame-count mismatches
The generated files are committed, so building the game does not need the package.
"""

import colorsys
import hashlib
import gzip
import os
import re
import struct
import sys
import zlib

ROOT = os.path.dirname(os.path.dirname(os.path.abspath(__file__)))
CONTENT = os.path.join(ROOT, "Content")
SRC = os.path.join(ROOT, "Vacation")
PCF_FONT = "/usr/share/fonts/X11/misc/5x7.pcf.gz"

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

    def frame(self, x, y, w, h, c, t=1):
        self.rect(x, y, w, t, c)
        self.rect(x, y + h - t, w, t, c)
        self.rect(x, y, t, h, c)
        self.rect(x + w - t, y, t, h, c)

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


CLEAR = (0, 0, 0, 0)
WHITE = (255, 255, 255, 255)
BLACK = (0, 0, 0, 255)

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
# The image table: (set, name, frame width, frame height, frames, scale, outline) in art pixels; the
# set's scale (or the entry's) turns them into screen pixels.

# Set name -> (folder, default scale)
SETS = {
    "Scale7": ("Textures/Scale7", 7),
    "Invariant": ("Textures/Invariant", 1),
    "Arcade": ("Textures/Arcade/Scale2", 2),
    "Engine": ("Textures/Engine", 1),
}

IMAGES = []


def add(set_name, name, fw, fh, frames=1, scale=None, outline=False):
    IMAGES.append((set_name, name, fw, fh, frames, scale if scale is not None else SETS[set_name][1], outline))


ROOM_W, ROOM_H = 128, 42
PEOPLE = {"Girl", "Dad", "Mom", "Brother", "BrotherIceCream", "CafeLady", "Cook", "ChessPlayer1",
          "ChessPlayer2", "ChessPlayerStanding", "HotelClerk", "HotelClerkInCafe", "IceCreamKid",
          "ArcadeKid", "ArcadeOwner", "IceCreamVendor", "Maid", "BookstoreClerk", "GirlReading", "GumGirl",
          "GirlInCar", "BrotherInCar", "DadInCar", "HotDogCartOwner", "DadInFrontOfHotel",
          "MomInFrontOfHotel", "BrotherInFrontOfHotel", "MomInCar", "IceCreamVendorDriving",
          "BaitSeller", "ArtGalleryOwner", "NeighborTanning"}
ROOMS = ["Ocean", "Ocean-2", "Pier", "Pier-2", "Beach", "Beach-2", "BeachFront", "BeachFront-2",
         "MainStreet0", "MainStreet1", "MainStreet2", "MainStreetEnd", "MainStreet0-2", "MainStreet1-2",
         "MainStreetEnd-2", "MainStreet2-2", "MainStreet2-3", "Cafe", "Arcade", "Gallery", "Bookshop",
         "HotelLobby", "HotelHallway", "LostAndFound", "HotelRooms1", "HotelRooms2"]
FIXED_COLORS = {"Girl": (235, 70, 120, 255)}

# --- Scale7: room backdrops (128x42 art)
for _n in ROOMS:
    add("Scale7", _n, ROOM_W, ROOM_H)

# --- Scale7: animated (frame size in art pixels, frames = highest index used + 1)
for _n, _w, _h, _f in [
        ("Girl", 7, 12, 6), ("Dad", 9, 19, 2), ("Mom", 9, 14, 4), ("Brother", 6, 9, 4),
        ("BrotherIceCream", 6, 9, 6), ("CafeLady", 8, 14, 3), ("Cook", 9, 19, 7),
        ("ChessPlayer1", 9, 15, 2), ("ChessPlayer2", 9, 15, 2), ("ChessPlayerStanding", 8, 15, 2),
        ("HotelClerk", 9, 19, 9), ("HotelClerkInCafe", 8, 17, 2), ("IceCreamKid", 7, 12, 2),
        ("ArcadeKid", 7, 12, 7), ("ArcadeOwner", 9, 19, 1), ("IceCreamVendor", 7, 9, 1), ("Maid", 9, 17, 2),
        ("BookstoreClerk", 7, 13, 4), ("GirlReading", 11, 9, 3), ("GumGirl", 7, 13, 2),
        ("GirlInCar", 7, 8, 2), ("BrotherInCar", 6, 7, 2), ("DadInCar", 10, 10, 2),
        ("Cat", 10, 9, 8), ("Seagull", 10, 8, 9), ("BoxFan", 9, 10, 2), ("GumBubble", 6, 6, 3),
        ("Mouse", 7, 7, 2), ("CabinetFaceInvaders", 12, 18, 2), ("CabinetBadger", 12, 19, 2),
        ("CabinetKarate", 14, 16, 2), ("CabinetJaw", 14, 16, 1), ("WallSwitch", 3, 6, 2),
        ("WindowSideRight", 7, 18, 2), ("WindowOutside", 16, 18, 2),
        ("BeachBall", 8, 7, 9), ("CarWheel", 14, 13, 2), ("IceCreamTruckWheel", 12, 11, 2),
        ("IceCreamTruck", 44, 26, 2),
        ("BaitSeller", 8, 15, 7), ("ArtGalleryOwner", 8, 16, 7), ("NeighborTanning", 18, 7, 5), ("Parrot", 6, 8, 5)]:
    add("Scale7", _n, _w, _h, _f)

# --- Scale7: stills
for _n, _w, _h in [
        ("HotDogCartOwner", 9, 17), ("DadInFrontOfHotel", 9, 19), ("MomInFrontOfHotel", 8, 17),
        ("BrotherInFrontOfHotel", 6, 9), ("MomInCar", 8, 9), ("IceCreamVendorDriving", 7, 9),
        ("CarLarge", 64, 24), ("StairsUp", 8, 24), ("StairsDown", 8, 12), ("HotDogUmbrella", 14, 14),
        ("Umbrella", 12, 16), ("ParrotPerch", 4, 12), ("PizzaKetchup", 10, 10), ("PizzaMustard", 10, 10),
        ("MusicNote", 3, 4), ("Cloud1", 12, 12), ("Cloud2", 12, 12), ("DoorOpen", 12, 18),
        ("DoorNo1", 4, 7), ("DoorNo2", 4, 7), ("DoorNo3", 4, 7),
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
        ("IceCreamTruckSpeaker", 8, 4), ("Bench", 16, 9), ("IceCreamHolder", 4, 4), ("Trashcan", 8, 10),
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
        ("ChessGame", 10, 2), ("HotelDesk", 20, 9), ("CatCushion", 8, 2), ("BookshopCounter", 20, 9),
        ("ArtPainting1", 12, 10), ("ArtPainting2", 10, 12),
        # inventory items
        ("BeachTowelItem", 4, 4), ("BedSheetRope", 3, 12), ("CrackerItem", 2, 2), ("Doorstop", 3, 2),
        ("FishingLine", 3, 4), ("GumOnBench", 2, 1), ("GumItem", 2, 2), ("IceCreamCone", 2, 4),
        ("KetchupPacket", 2, 2), ("MustardPacket", 2, 2), ("KiteItem", 6, 6), ("Key", 3, 2),
        ("PizzaBoxAsItem", 10, 10), ("RaftItem", 4, 3), ("Sardine", 4, 2), ("SciFiBook", 3, 2),
        ("Sculpture", 4, 7), ("SodaCup", 2, 3), ("SpareBedSheet", 4, 3), ("SuntanLotion", 2, 4),
        ("UmbrellaItem", 2, 10)]:
    add("Scale7", _n, _w, _h)

# --- Invariant (1x; scaled by the code)
add("Invariant", "Hills", 64, 40)
for _n in ("ArrowUp", "ArrowDown", "ArrowLeft", "ArrowRight", "ArrowBack", "FireButton"):
    add("Invariant", _n, 12, 12)
add("Invariant", "PopupOutlineNinePatch", 21, 21)
add("Invariant", "LeaderboardNinePatch", 21, 21)

# --- Arcade\Scale2 (readable; masks are made from these). Scale 2, Karate and Jaw sprites 3,
# logos and Karate backdrops 1 (drawn scaled by the code).
add("Arcade", "ArcadeOutline", 42, 42, outline=True)
add("Arcade", "JawOutline", 42, 42, outline=True)
for _n, _w in (("FaceInvadersLogo", 74), ("BadgerLogo", 39), ("KarateBattleLogo", 79)):
    add("Arcade", _n, _w, 14, scale=1)
for _n, _w, _h, _f in [
        # Face Invaders (the bunker is cut in 2x5-art chunks)
        ("Invaders", 10, 8, 6), ("InvaderBomb", 2, 6, 2), ("InvaderUFO", 18, 7, 2), ("InvaderPlayer", 13, 8, 1),
        ("InvaderShot", 1, 4, 1), ("InvaderBunker", 22, 15, 1),
        # Badger (log widths divisible by 3: start, middle, end slices)
        ("BadgerPlayer", 10, 10, 8), ("BadgerCarLeft", 16, 12, 2), ("BadgerCarRight", 16, 12, 2),
        ("BadgerLog", 36, 10, 1), ("BadgerLogSubmerging", 36, 10, 1), ("BadgerLogSubmerging2", 36, 10, 1),
        ("BadgerDen", 14, 14, 1), ("BadgerDenOccupied", 14, 14, 1), ("BadgerLife", 7, 7, 1)]:
    add("Arcade", _n, _w, _h, _f)
for _n, _w, _h, _f in [
        # Karate BATTLE! and The Jaw (sprites x3)
        ("HeroRun", 12, 12, 9), ("HeroRunMask", 12, 12, 9), ("HeroAttackMask", 12, 12, 9),
        ("EnemyGray", 12, 12, 6), ("EnemyPolearm", 16, 16, 5), ("PolearmMask", 16, 16, 5),
        ("BreakableCrate", 10, 10, 1), ("LargeJarCracked", 8, 12, 1), ("UnbreakableCrate", 12, 12, 1),
        ("OxCart", 30, 16, 1), ("OxCartMask", 30, 16, 1), ("TableFG", 20, 8, 1), ("TableBG", 20, 8, 1),
        ("TableMask", 20, 8, 1), ("KarateFlowers", 4, 5, 1), ("Oranges", 6, 3, 1), ("CherryBlossom", 16, 24, 1),
        ("KarateLife", 7, 7, 1), ("Jaw", 17, 17, 2), ("MouseInJaw", 8, 6, 1)]:
    add("Arcade", _n, _w, _h, _f, scale=3)
for _n, _w, _h in [("Backdrop", 48, 96), ("BackdropCourtyard", 48, 96), ("BackdropInteriorStart", 40, 96),
                   ("BackdropInteriorEnd", 40, 96), ("JawBackdrop", 30, 30), ("RodLeftRight", 12, 12),
                   ("RodUpDown", 12, 12)]:
    add("Arcade", _n, _w, _h, scale=1)

# --- Engine images (the engine's own logo, speech bubble, menu and button frames, touch button)
for _n, _w, _h in [("NostaticLogo", 420, 140), ("SpeechBubble", 15, 15), ("MenuNinePatch", 15, 15),
                   ("ButtonNinePatch", 15, 15), ("TouchButton", 48, 48), ("WhitePixel", 1, 1)]:
    add("Engine", _n, _w, _h)
FIXED_COLORS.update({"WhitePixel": WHITE, "SpeechBubble": (40, 40, 48, 255), "MenuNinePatch": (20, 30, 60, 255),
                     "ButtonNinePatch": (70, 80, 110, 255), "PopupOutlineNinePatch": (20, 20, 40, 255),
                     "LeaderboardNinePatch": (30, 20, 10, 255)})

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
    for set_name, name, fw, fh, frames, scale, outline in IMAGES:
        folder = os.path.join(CONTENT, SETS[set_name][0])
        col = WHITE if name.endswith("Mask") else FIXED_COLORS.get(name) or (
            color_of(name) if name in PEOPLE or set_name != "Scale7" else color_of(name, sat=(0.35, 0.7), val=(0.6, 0.85)))
        canvas = Canvas(fw * frames, fh, CLEAR if outline else col)
        if outline:
            canvas.frame(0, 0, fw, fh, col, fw // 6)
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
