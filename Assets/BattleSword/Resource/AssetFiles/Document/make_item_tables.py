"""Writes the item, soul card, monster, skill, element and shop tables (run: python3 make_item_tables.py).

Column layouts follow the records' Read in src (BS_ITEM_INFO.cs, BS_MOB_INFO.cs, FullOptBase.cs ...).
Index scheme, for the other tables that point here:
  items      JPGGG job J (1 knight, 2 assassin, 3 wizard), part P (1 right hand .. 8 foot, 9 underwear),
             serial GGG (001-003 grades 1-3, 007 grade 4, 011 underwear grade 2); costumes 4J001; 1 and 70001-70003
             gold/ruby/diamond, 80001-80006 potions and energy packs, 90001-90003 and 710E1 (element E)
             growth stones
  soul cards 8001-8006, 8013, 8026 (PetCard); monsters MOBS (MobInfo); monster groups 101-103 (BatchMob)
  skills     active J01 basic, J02 critical, J11-J13 (J = 1, 2, 3), combo 81-94, monsters 5xx;
             passive 6xx; skill tree 801-808 knight, 901-919 assassin, 1001-1008 wizard
  shop       1, 2, 4 choice gachas (soul card, equipment, growth stone; the client sends these
             indexes), 10000-10008 direct buys (the code names 10000-10005 and 10008; 10002 battle
             revive), 101-102 gachas, 105 exp and 106 gold buff
Names and texts are Localization keys 3000000-3999999 of Language/English.txt (LANG).
Stat formulas use Formal row FORMAL_LINEAR, "A/3/V/1/B" (A * level + B).
"""
from tablewriter import write, set_texts

MAX_SKILL_LEVEL = 10
FORMAL_LINEAR = 1
LANG = {}


def loc(key, text):
    LANG[key] = text
    return key


JOBS = {1: 'Knight', 2: 'Assassin', 3: 'Wizard'}
PARTS = {1: 'Sword', 2: 'Guard', 3: 'Helm', 4: 'Pauldron', 5: 'Armor', 6: 'Greaves', 7: 'Gauntlet',
         8: 'Boots', 9: 'Underwear', 10: 'Costume'}
GRADES = {1: 'Iron', 2: 'Steel', 3: 'Mithril', 7: 'Dragon'}

# ---------------------------------------------------------------- items
# ItemInfo: index, note, nameLoc, attr, class, slot, grade, frame, sellGold, resItem, optionType,
# optionValue x2, startLevel, levelupMax, expType, goldType, enchantCalc, enchantExp,
# (atkCalc, atk x5 elements), (def ...), (hp ...), (mp ...), max-up stats 9 levels x 4
ITEM_FMT = 'i s i l iiiiiii ii iiii i s' + ' i sssss' * 4 + ' i' * 36
A = {n: 1 << b for n, b in [('Rare', 1), ('NoSale', 2), ('Event', 3), ('Pay', 4), ('Period', 5),
                            ('NotAutoReinforce', 6), ('Equipment', 7), ('EquipmentGroup', 8), ('Gold', 9),
                            ('Diamond', 10), ('Ruby', 11), ('GrowthStone', 12), ('Potion', 13)]}
EQUIP_BASE = {1: (12, 0, 0, 0), 2: (0, 6, 20, 0), 3: (0, 4, 30, 10), 4: (0, 4, 20, 0), 5: (0, 8, 40, 0),
              6: (0, 5, 25, 0), 7: (4, 3, 0, 10), 8: (0, 3, 15, 5), 9: (0, 2, 10, 10)}
GRADE_SERIAL = {1: 1, 2: 2, 3: 3, 4: 7}


def stat(base, grade):
    """Constants of the linear formula, the same for every element column."""
    return ['%d//%d' % (base, base * 5 * grade) if base else '0//0'] * 5


def item(index, name, attr, job=0, slot=0, grade=1, sell=10, res=0, option=0, values=(0, 0),
         start=0, maxup=0, enchant='0//0', stats=(0, 0, 0, 0)):
    row = [index, name, loc(3000000 + index, name), attr, job, slot, grade, grade, sell, res, option,
           values[0], values[1], start, maxup, 1, 1, FORMAL_LINEAR, enchant]
    for base in stats:
        row += [FORMAL_LINEAR] + stat(base, grade)
    for level in range(9):
        row += [max(1, s // 4) if s else 0 for s in stats]
    return row


items, res_items = [], []
for job, job_name in JOBS.items():
    for part, part_name in PARTS.items():
        res = job * 100 + part
        icon = '%s_%d' % (job_name[0], part)
        res_items.append([res, 'ICON/ITEM', icon, 'ICON/ITEM', icon + 'W', 'CARD/ITEM', icon, 'CARD/ITEM', icon + 'W',
                          'CHARACTER/ITEM', icon, 'CHARACTER/ITEM', icon + 'W', 0, 0, 1, 1]
                         + [0xFFFFFF, 0x4080FF, 0xFF6040, 0xA08040, 0x60E060] * 2 + [1, 1, 1, 2, 2, 2, 3, 3, 3, 4])
        if part == 10:
            items.append(item(40000 + job * 1000 + 1, 'Festival %s Costume' % job_name, A['Equipment'], job, part, 2,
                              res=res, start=1, maxup=9, stats=EQUIP_BASE[9]))
            continue
        if part == 9:
            for serial, grade in ((0, 1), (11, 2)):
                items.append(item(job * 10000 + 9000 + serial, '%s %s' % (job_name, part_name), A['Equipment'], job, part,
                                  grade, res=res, start=1, maxup=9, stats=EQUIP_BASE[part]))
            continue
        for grade, serial in GRADE_SERIAL.items():
            index = job * 10000 + part * 1000 + serial
            attr = A['Equipment'] | (A['Rare'] if grade >= 3 else 0)
            items.append(item(index, '%s %s %s' % (GRADES[serial], job_name, part_name), attr, job, part, grade,
                              sell=50 * grade, res=res, start=1, maxup=9, enchant='%d//0' % (10 * grade),
                              stats=EQUIP_BASE[part]))

res_items.append([900, 'ICON/ITEM', 'Goods', '', '', 'CARD/ITEM', 'Goods', '', '', '', '', '', '', 0, 0, 1, 1] + [0xFFFFFF] * 10 + [1] * 10)
MONEY = [(1, 'Gold', A['Gold'], 103, 1), (70001, 'Gold', A['Gold'], 103, 1000), (70002, 'Ruby', A['Ruby'], 103, 10), (70003, 'Diamond', A['Diamond'], 103, 1)]
for index, name, attr, option, value in MONEY:
    items.append(item(index, name, attr | A['NoSale'], res=900, option=option, values=(value, 0), sell=0))
POTIONS = [(80001, 'Health Potion', 104, 300), (80002, 'Mana Potion', 105, 300), (80003, 'Energy Drink', 106, 10),
           (80004, 'Great Health Potion', 104, 500), (80005, 'Great Mana Potion', 105, 500), (80006, 'Energy Pack', 106, 50)]
for index, name, option, value in POTIONS:
    items.append(item(index, name, A['Potion'], res=900, option=option, values=(value, 0), sell=5))
STONES = [(90001, 'Growth Stone', 1, 101), (90002, 'Fine Growth Stone', 2, 101), (90003, 'Rare Growth Stone', 3, 102)] + [
    (71001 + 10 * e, '%s Growth Stone' % n, 1, 101) for e, n in enumerate(('Water', 'Fire', 'Earth', 'Wind'), 1)]
for index, name, grade, option in STONES:
    items.append(item(index, name, A['GrowthStone'], grade=grade, res=900, option=option, sell=20 * grade,
                      enchant='%d//0' % (100 * grade)))

write('ItemInfo', ITEM_FMT, items)
write('ResItem', 'i' + 's' * 12 + 'i' * 24, res_items)

# ---------------------------------------------------------------- skills and statuses
def per_level(base, step=0):
    return [base + step * level for level in range(MAX_SKILL_LEVEL)]


RES_SKILL = [(1, 'Attack1', 'Damage', 'HIT'), (2, 'Skill1', 'Damage', 'MAGIC'), (3, 'Skill2', 'Damage', 'HEAL')]
write('ResSkill', 'i sssssss' + ' siss' * 3 + ' sis' * 2,
      [[i, off, dmg, 'Camera/Skill', '', '', '', 'EFFECT/SKILL', off.upper(), 1, fx, 'Bip01', '', 1, '', '', '', 1, '', '',
        off.upper(), 0, 'SE_%s' % fx, '', 1, ''] for i, off, dmg, fx in RES_SKILL])

# Status: index, note, resPath, resFile, attr, statusType, targetType, stateType, 27 blocks of levels:
# success duration count maxHp(P V) maxMp(P V) atk(P V) def(P V) hit avoid dot(P V) reduce(P V)
# reflection(success P V type) hyperGage(V P) hyperDamage(P V) manaShield resistElemental
STATUS_FIELDS = ('success duration count maxHpProp maxHpValue maxMpProp maxMpValue atkProp atkValue defProp defValue '
                 'hitProp avoidProp dotDamageProp dotDamageValue damageReduceProp damageReduceValue reflectionSuccessProp '
                 'reflectionDamageProp reflectionDamageValue reflectionType hyperGageValue hyperGageGetProp hyperDamageProp '
                 'hyperDamageValue manaShieldProp resistElemental').split()


def status(index, note, kind, state, attr=0, **values):
    row = [index, note, 'EFFECT/STATUS', note, attr, kind, 0, state]
    for field in STATUS_FIELDS:
        row += per_level(*values.get(field, (0, 0)))
    return row


write('Status', 'i sss l iii' + ' i' * (27 * MAX_SKILL_LEVEL), [
    status(1, 'AttackUp', 1, 0, success=(1000,), duration=(3,), atkProp=(1100, 10)),
    status(2, 'DefenceDown', 2, 0, success=(800,), duration=(2,), defProp=(900, -10)),
    status(3, 'Stun', 2, 1, success=(500, 20), duration=(1,)),
    status(4, 'Poison', 2, 5, success=(700,), duration=(3,), dotDamageValue=(20, 5)),
    status(5, 'Regeneration', 1, 0, 1 << 2, success=(1000,), duration=(3,), dotDamageValue=(-30, -5)),
])

# SkillActive: index, nameLoc, note, iconPath, iconFile, resSkill, class, attr, target, targets,
# levels of useMpProp useMpValue cooltime damageProp damageValue, statusTarget x2, statusControl,
# linkedStatus x3, condition, levels of param1 param2, powerBy, powerByParam, revivalHp, drainType,
# drainProb, stateClearAttr, aiType
ACTIVE_FMT = 'i i sss i i l i i' + ' i' * (5 * MAX_SKILL_LEVEL) + ' ii i iii i' + ' i' * (2 * MAX_SKILL_LEVEL) + ' iiiii l i'
SA = {'StrongAttack': 1 << 1, 'Heal': 1 << 2, 'Stand': 1 << 3, 'ComboAttack': 1 << 4, 'ComboGauge': 1 << 5}


def active(index, name, job, mana, cool, damage, target=1, targets=1, attr=0, res=1, status=(0, 0, 0),
           status_target=(1, 0), heal=False):
    row = [index, loc(3400000 + index, name), name, 'ICON/SKILL', 'S%d' % index, res, job, attr | (SA['Heal'] if heal else 0),
           target, targets]
    row += per_level(1000) + per_level(mana, 1 if mana else 0) + per_level(cool) + per_level(damage, 50) + per_level(0)
    row += list(status_target) + [0] + list(status) + [0] + per_level(0) * 2 + [0, 0, 0, 0, 0, 0, 0]
    return row


actives = []
for job, job_name in JOBS.items():
    base = job * 100
    actives += [active(base + 1, '%s Strike' % job_name, job, 0, 0, 1000, attr=SA['ComboGauge']),
                active(base + 2, '%s Critical Strike' % job_name, job, 0, 0, 1500, attr=SA['StrongAttack'] | SA['ComboGauge']),
                active(base + 11, '%s Skill I' % job_name, job, 20, 2, 1800, res=2, status=(1, 0, 0), status_target=(4, 0)),
                active(base + 12, '%s Skill II' % job_name, job, 30, 3, 1200, target=2, targets=3, res=2, status=(2, 0, 0)),
                active(base + 13, '%s Skill III' % job_name, job, 40, 4, 2500, res=2, status=(3, 0, 0))]
for index, name in [(81, 'Combo Casting'), (82, 'Knight Combo'), (83, 'Assassin Combo'), (84, 'Wizard Combo'),
                    (91, 'Full Combo Casting'), (92, 'Knight Full Combo'), (94, 'Full Combo')]:
    actives.append(active(index, name, 0, 0, 0, 0 if index in (81, 91) else 2000, attr=SA['ComboAttack'], target=2, targets=3))
actives += [active(501, 'Bite', 4, 0, 0, 1000), active(502, 'Heavy Bite', 4, 0, 0, 1500, attr=SA['StrongAttack']),
            active(511, 'Mend', 4, 20, 3, 0, target=5, targets=3, res=3, heal=True, status=(5, 0, 0), status_target=(5, 0)),
            active(512, 'Roar', 4, 20, 3, 800, target=2, targets=3, res=2, status=(2, 0, 0)),
            active(513, 'Venom', 4, 20, 3, 1200, res=2, status=(4, 0, 0)),
            active(521, 'Rage', 4, 0, 5, 3000, target=2, targets=3, res=2, status=(3, 0, 0))]
write('SkillActive', ACTIVE_FMT, actives)

# SkillPassive: index, nameLoc, note, iconPath, iconFile, class, attr, passiveType (1 character,
# 2 skill, 3 status), linkedIndex, 32 level blocks, resistSingle, 2 level blocks, battleCheck
PASSIVE_FIELDS = ('useMpProp useMpValue cooltime damageProp damageValue successProp duration count maxHpProp maxHpValue '
                  'maxMpProp maxMpValue atkProp atkValue defProp defValue hitProp avoidProp dotDamageProp dotDamageValue '
                  'damageReduceProp damageReduceValue reflectionSuccessProp reflectionDamageProp reflectionDamageValue '
                  'reflectionType hyperGageValue hyperGageGetProp hyperDamageProp hyperDamageValue manaShieldProp '
                  'resistElemental').split()


def passive(index, name, job, kind=1, linked=0, attr=0, **values):
    row = [index, loc(3400000 + index, name), name, 'ICON/SKILL', 'P%d' % index, job, attr, kind, linked]
    for field in PASSIVE_FIELDS:
        row += per_level(*values.get(field, (0, 0)))
    return row + [0] + per_level(0) * 2 + [1]


write('SkillPassive', 'i i sss i l ii' + ' i' * (32 * MAX_SKILL_LEVEL) + ' i' + ' i' * (2 * MAX_SKILL_LEVEL) + ' i', [
    passive(601, 'Iron Body', 1, maxHpProp=(50, 10), defValue=(5, 2)),
    passive(602, 'Vanguard', 1, attr=1 << 1, successProp=(500, 50)),
    passive(611, 'Keen Edge', 2, atkProp=(50, 10), hitProp=(30, 5)),
    passive(612, 'Shadow Step', 2, avoidProp=(50, 10)),
    passive(621, 'Mana Flow', 3, maxMpProp=(80, 10), maxMpValue=(10, 5)),
    passive(622, 'Focus', 3, kind=2, linked=311, useMpValue=(-2, -1), cooltime=(0,)),
    passive(651, 'Thick Hide', 4, defProp=(100,), resistElemental=(100,)),
])

# SkillTree: index, note, skillType (1 active, 2 passive), skillIndex, class, treeType (1 common,
# 2 first, 3 second), reqCharLv, (req tree index, req level) x3, position, screenshot, descLoc x10
TREE_FMT = 'i s i i i i i ' + 'ii' * 3 + ' i s' + ' i' * MAX_SKILL_LEVEL
trees = []
for job, first in [(1, 800), (2, 900), (3, 1000)]:
    base = job * 100
    passives = {1: (601, 602), 2: (611, 612), 3: (621, 622)}[job]
    last = first + (19 if job == 2 else 8)
    for tree, kind, skill, ttype, level, req, pos in [(first + 1, 1, base + 11, 1, 1, (0, 0), 1),
                                                      (first + 2, 1, base + 12, 1, 3, (first + 1, 1), 2),
                                                      (first + 3, 2, passives[0], 2, 1, (0, 0), 4),
                                                      (first + 4, 2, passives[1], 2, 5, (first + 3, 2), 5),
                                                      (last, 1, base + 13, 3, 10, (first + 2, 2), 7)]:
        trees.append([tree, 'tree %d' % tree, kind, skill, job, ttype, level] + list(req) + [0, 0, 0, 0]
                     + [pos, ''] + [3400000 + skill] * MAX_SKILL_LEVEL)
write('SkillTree', TREE_FMT, trees)
write('SkillAiInfo', 'i sssss', [[1, 'always', 'none', '=', '0', '100']])

# ---------------------------------------------------------------- monsters
# MobInfo: index, note, nameLoc, type (1 normal 2 elite 3 boss 4 raid), resMob, (hpCalc hp mpCalc mp
# atkCalc atk defCalc def), resistance, base, critical, special, (skill weight) x3, passive,
# warningTurn, (phase limit, phase skill) x2, exp, gold
MOB_FMT = 'i s i i i isisisis i iii iiiiii i i iiii s s'
MOBS = [  # index, name, type, res, (hp, mp, atk, def) per level, skills, passive, phases
    (1001, 'Slime', 1, 1, (60, 10, 6, 2), (511, 0, 0), 0, ()),
    (1002, 'Goblin', 1, 2, (80, 10, 9, 3), (512, 0, 0), 0, ()),
    (1003, 'Wolf', 1, 3, (70, 10, 11, 2), (513, 0, 0), 0, ()),
    (1101, 'Orc Captain', 2, 4, (200, 40, 14, 6), (512, 513, 0), 651, ()),
    (1201, 'Stone Golem', 3, 5, (600, 80, 18, 10), (512, 513, 0), 651, ((500, 521), (200, 521))),
    (2001, 'Aqua Slime', 1, 1, (70, 30, 7, 3), (511, 0, 0), 0, ()),
    (2002, 'Fang Wolf', 1, 3, (75, 30, 12, 3), (513, 0, 0), 0, ()),
    (2003, 'Forest Fairy', 1, 6, (60, 60, 6, 2), (511, 0, 0), 0, ()),
    (2004, 'Rock Golem', 1, 5, (110, 20, 8, 6), (512, 0, 0), 651, ()),
    (2005, 'Fire Drake', 1, 7, (120, 50, 15, 5), (513, 512, 0), 651, ()),
    (2013, 'Knight Spirit', 1, 8, (150, 60, 16, 8), (512, 513, 511), 651, ()),
]
mobs = []
for index, name, mob_type, res, (hp, mp, atk, de), skills, passive_skill, phases in MOBS:
    row = [index, name, loc(3100000 + index, name), mob_type, res]
    for per in (hp, mp, atk, de):
        row += [FORMAL_LINEAR, '%d//%d' % (per, per * 2)]
    row += [50 if mob_type > 1 else 0, 501, 502, skills[0]]
    for skill in skills:
        row += [skill, 100 if skill else 0]
    row += [passive_skill, 3 if mob_type == 3 else 0]
    phases = list(phases) + [(0, 0)] * (2 - len(phases))
    for limit, skill in phases:
        row += [limit, skill]
    row += ['%d//%d' % (10 * mob_type, mob_type), '%d//%d' % (20 * mob_type, mob_type)]
    mobs.append(row)
write('MobInfo', MOB_FMT, mobs)
write('ResMob', 'i ss iiiii iiii', [[i, 'MONSTER', 'Mob%02d' % i, 0xFFFFFF, 0x4080FF, 0xFF6040, 0xA08040, 0x60E060,
                                     1000, 1000, 1500, 1000] for i in range(1, 9)])
BATCH_MOBS = {101: (1001, 1002), 102: (1002, 1003), 103: (1001, 1002, 1003)}
write('BatchMob', 'i iiiii', [[i] + list(m) + [0] * (5 - len(m)) for i, m in BATCH_MOBS.items()])

# ---------------------------------------------------------------- soul cards and pieces
# PetCard: index, note, mobIndex, resPetcard, class (1 tanker 2 dealer 3 supporter 4 healer),
# grade, frame, cardExp, startLevel, maxLevel, expType, goldType, sellType, combineGroup
PET_CARDS = [(8001, 2001, 1, 1, 1, 0), (8002, 2002, 2, 2, 1, 1), (8003, 2003, 3, 4, 1, 1), (8004, 2004, 4, 1, 2, 1),
             (8005, 2005, 5, 2, 3, 2), (8006, 2002, 2, 2, 2, 2), (8013, 2013, 6, 1, 4, 0), (8026, 2003, 3, 4, 2, 0)]
GM_HELPER_PETS = [(8010, 2005, 5, 2, 4, 0), (8011, 2004, 4, 1, 4, 0), (8012, 2003, 3, 4, 4, 0)]   # the ad helper's cards
TUTORIAL_HELPER_PETS = [(1201, 2002, 2, 2, 3, 0)]   # the leader of the tutorial's helper (Tutorial.On_rq_helper_list)
write('PetCard', 'i s i' + 'i' * 11, [[i, 'pet %d' % i, mob, res, cls, grade, grade, 100 * grade, 1, 10 * grade, 1, 1, 1, combine]
                                      for i, mob, res, cls, grade, combine in PET_CARDS + GM_HELPER_PETS + TUTORIAL_HELPER_PETS])
write('ResPetcard', 'i ssssss', [[r, 'ICON/PET', 'Pet%02d' % r, 'Pet%02dF' % r, 'CARD/PET', 'Pet%02d' % r, 'Pet%02dF' % r]
                                 for r in range(1, 7)])
# Piece groups (card hunting pages) and their six pieces; piece 11 is the one battles hand out (MobDropItem).
PIECE_GROUPS = {1: (8004, 'Rock Golem'), 2: (8005, 'Fire Drake')}
write('PetCardPieceGroup', 'i ii', [[g, loc(3300000 + g, name + ' Pieces'), card] for g, (card, name) in PIECE_GROUPS.items()])
write('PetCardPiece', 'i iiiii', [[g * 10 + n, loc(3200000 + g * 10 + n, '%s Piece %d' % (name, n)), g, n, card, 1]
                                  for g, (card, name) in PIECE_GROUPS.items() for n in range(1, 7)])
write('ResPetCardPiece', 'i ss', [[1, 'ICON/PIECE', 'Piece']])

# ---------------------------------------------------------------- drops (read by the server stand-in)
# MobDropItem: index, monster, item, amount: what a kill gives (the Forest Edge monsters, piece 11).
write('MobDropItem', 'i iii', [[1, 1001, 11, 1], [2, 1002, 11, 1]])
# GachaDrop: index, group, item, amount: the chests of a spot's clear, the group its clearRewardIndex
# names (make_world_tables.py CLEAR_POST: 12 missions, 21 bosses).
write('GachaDrop', 'i iii', [[n, group, item, amount] for n, (group, item, amount) in enumerate([
    (12, 80001, 1), (12, 80002, 1), (12, 1, 100), (12, 90001, 1), (12, 80003, 1),
    (21, 80004, 1), (21, 80005, 1), (21, 1, 500), (21, 90002, 1), (21, 90003, 1)], 1)])

# ---------------------------------------------------------------- elements
# ElementConnect: element index (1 water 2 fire 3 earth 4 wind), weak to, strong against, unconnected
write('ElementConnect', 'i iii', [[1, 3, 2, 4], [2, 1, 4, 3], [3, 4, 1, 2], [4, 2, 3, 1]])
write('ElementResistStep', 'i iiii', [[n, n, n, 50 * n, 20 * n] for n in range(1, 9)])

# ---------------------------------------------------------------- collection book
write('ItemCollection', 'i i s', [[job, loc(3600000 + job, '%s Equipment' % name),
                                   '/'.join(str(r[0]) for r in items if r[0] // 10000 == job and r[0] < 40000)]
                                  for job, name in JOBS.items()])
write('PetCardCollection', 'i i s', [[1, loc(3600011, 'Soul Cards'), '/'.join(str(p[0]) for p in PET_CARDS)]])

# ---------------------------------------------------------------- shop
# ShopItem: index, note, nameLoc, descNote, descLoc, amountNote, amountLoc, useDescLoc, attr, tab,
# order, paymentType x2, cost x2, salePercent, salePaymentType x2, saleCost x2, countCheck,
# buyItem, amount, choiceCase, gachaDrop, buffType, buffValue, buffTime, directBuyType, param x2,
# iconPath, iconFile, bgFile, isoCount, isoList
SHOP_FMT = 'i s i s i s i i l i i ii ii i ii ii i s s s i s s s iii sss i s'
S = {n: 1 << b for n, b in [('Oridinary', 1), ('Period', 2), ('DirectGacha', 3), ('ChoiceGacha', 4), ('EquipmentGacha', 5),
                            ('SoulCardGacha', 6), ('SexChange', 8), ('FirstPlace', 9), ('BuffItem', 10), ('Android', 11),
                            ('iOS', 12), ('GrowthStone', 13), ('NotCreateBuffTimer', 14), ('InAppGoods', 16)]}
PAY = {'gold': 1, 'ruby': 2, 'diamond': 3, 'cash': 4, 'friendship': 5}


def shop(index, name, tab, order, prices, attr=0, desc='', amount='', buy='', count='', buff=('', '', ''),
         direct=(0, 0, 0), icon='Shop', use=''):
    prices = list(prices) + [(None, 0)] * (2 - len(prices))
    key = 3500000 + index * 10 if index < 10000 else 3700000 + (index - 10000) * 10
    return ([index, name, loc(key, name), desc, loc(key + 1, desc), amount, loc(key + 2, amount), loc(key + 3, use),
             attr | S['Oridinary'] | S['Android'], tab, order]
            + [PAY.get(p, 0) for p, c in prices] + [c for p, c in prices] + [0, 0, 0, 0, 0, 99, buy, count, '', 0]
            + list(buff) + list(direct) + ['ICON/SHOP', icon, 'bg_' + icon, 0, ''])


DIRECT = [(10000, 'Character Slot', 1, 'diamond', 100), (10001, 'Third Character Slot', 2, 'diamond', 200),
          (10004, 'Inventory Expansion', 3, 'diamond', 10), (10005, 'Soul Card Slot Expansion', 4, 'diamond', 10),
          (10002, 'Battle Revive', 5, 'ruby', 5), (10007, 'Skill Tree Reset', 7, 'gold', 100),
          (10008, 'Ranking Challenge Reset', 8, 'ruby', 5), (10003, 'Hunting Cool Time Reset', 9, 'ruby', 3)]
shops = [shop(i, n, 0, t, [(p, c)], desc=n + (' x{0}' if t in (3, 4) else ''), direct=(t, 0, 0), use='Applied at once.')
         for i, n, t, p, c in DIRECT]
PET_GACHA = '/'.join(str(p[0]) for p in PET_CARDS[:6])
EQUIP_GACHA = '/'.join(str(r[0]) for r in items if r[0] < 40000 and r[0] % 1000 in (1, 2))
shops += [
    shop(16, 'Gender Change', 2, 9, [('diamond', 50)], S['SexChange'], 'Change your character\'s gender.', direct=(6, 0, 0)),
    shop(101, 'Soul Card Box', 1, 4, [('ruby', 30)], S['DirectGacha'] | S['SoulCardGacha'], 'One random soul card.', '1 card',
         PET_GACHA),
    shop(102, 'Equipment Box', 1, 5, [('ruby', 30)], S['DirectGacha'] | S['EquipmentGacha'], 'One random equipment.', '1 item',
         EQUIP_GACHA),
    shop(1, 'Premium Soul Card Box', 1, 1, [('ruby', 50), ('diamond', 5)], S['ChoiceGacha'] | S['SoulCardGacha'],
         'Choose role and element.', '1 card'),
    shop(2, 'Premium Equipment Box', 1, 2, [('ruby', 50), ('diamond', 5)], S['ChoiceGacha'] | S['EquipmentGacha'],
         'Choose job and element.', '1 item'),
    shop(4, 'Growth Stone Box', 1, 3, [('ruby', 50), ('diamond', 5)], S['ChoiceGacha'] | S['GrowthStone'], 'Choose the world.', '1 stone'),
    shop(105, 'Experience Booster', 2, 1, [('ruby', 20)], S['BuffItem'], 'Battle experience +50% for an hour.',
         buff=('3', '50', '3600')),
    shop(106, 'Gold Booster', 2, 2, [('ruby', 20)], S['BuffItem'], 'Battle gold +50% for an hour.', buff=('2', '50', '3600')),
    shop(108, 'Health Potions', 2, 3, [('gold', 500)], 0, 'Restores 30% health in battle.', 'x5', '80001', '5'),
    shop(109, 'Mana Potions', 2, 4, [('gold', 500)], 0, 'Restores 30% mana in battle.', 'x5', '80002', '5'),
    shop(110, 'Energy Pack', 2, 5, [('ruby', 5)], 0, 'Restores 50 energy.', 'x1', '80006', '1'),
    shop(301, 'Gold Pouch', 3, 1, [('cash', 1100)], S['InAppGoods'], '10,000 gold.', '10,000', '70001', '10'),
    shop(401, 'Diamond Pouch', 4, 1, [('cash', 1100)], S['InAppGoods'], '10 diamonds.', '10', '70003', '10'),
    shop(501, 'Ruby Pouch', 5, 1, [('cash', 1100)], S['InAppGoods'], '100 rubies.', '100', '70002', '100'),
]
write('ShopItem', SHOP_FMT, shops)

# ChoiceGachaCase: index (the purchase's choice index: shop * 1000 + 100 + option * 10 + element),
# kind (1 equipment, 2 soul card, 3 growth stone), option (job / role / world), element index,
# paymentType x2, cost x2 (a chosen option costs more), candidates ("/"-separated items or cards).
ROLE = {0: (1, 2, 3, 4), 1: (1, 3), 2: (2, 4)}      # None, tanker and supporter, dealer and healer
cases = []
for kind, shop_index, options, elements in [(1, 2, range(4), range(5)), (2, 1, range(3), range(5)), (3, 4, range(1, 10), [0])]:
    for option in options:
        for element in elements:
            extra = 10 * (bool(option) + bool(element))
            if kind == 1:
                pool = [r[0] for r in items if r[0] < 40000 and r[0] % 1000 in (1, 2) and option in (0, r[0] // 10000)]
            elif kind == 2:
                pool = [p[0] for p in PET_CARDS if p[3] in ROLE[option]]
            else:
                pool = [71001 + 10 * e for e in range(1, 5)]
            cases.append([shop_index * 1000 + 100 + option * 10 + element, kind, option, element, 2, 3, 50 + extra,
                          5 + extra // 10, '/'.join(map(str, pool))])
write('ChoiceGachaCase', 'i iii ii ii s', cases)

set_texts(LANG, 3000000, 3999999)

if __name__ == '__main__':
    print('%d items, %d monsters, %d skills, %d shop goods' % (len(items), len(mobs), len(actives), len(shops)))
