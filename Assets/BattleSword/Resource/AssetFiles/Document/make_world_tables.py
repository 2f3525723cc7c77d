"""Writes the world, character, level, tutorial, mail, tower and ranking tables (and their
texts, keys 700000-709999 of Language/English.txt). Column order = the record's Read in src.
Run: python3 make_world_tables.py
"""
from tablewriter import write, set_texts

# Rows of the item tables (make_item_tables.py) that these tables name.
GOLD, RUBY, DIAMOND = 70001, 70002, 70003          # money items
HP_POTION, MP_POTION, ENERGY_DRINK = 80001, 80002, 80003
GROWTH_STONE = 90001
STARTER = {1: [11001, 15001], 2: [21001, 25001], 3: [31001, 35001]}   # sword, armor per job
DUMMY = {j: [j * 10000 + p * 1000 + 7 for p in (1, 3, 5, 6, 7, 8)] + [j * 10000 + 9000] for j in (1, 2, 3)}
PETS = [8001, 8002, 8003]                          # soul cards given at creation
TUTORIAL_PET = 8004
BASE_SKILL = {1: (101, 102), 2: (201, 202), 3: (301, 302)}   # basic and critical attack per job
MOB_GROUP = {1: 101, 2: 102, 3: 103}               # BatchMob rows
ELITE = {1: 1101, 2: 1101, 3: 1101}                # MobInfo rows of the clear monsters
BOSS = {1021: 1201, 1022: 1201, 2021: 1201}
TOWER_MOB = 1101

TEXTS = {}


def text(key, value):
    TEXTS[key] = value
    return key


# --- world map -----------------------------------------------------------------------------
OPEN, MISSION, BOSS_SPOT, TOWER, TUTORIAL = 1 << 1, 1 << 2, 1 << 3, 1 << 4, 1 << 7
DUNGEON, TOWER_AREA, BOSS_AREA = 1, 2, 3
WATER, FIRE, EARTH, WIND = 1, 2, 3, 4

write('WorldInfo', 'iii', [
    (1, text(700101, 'Verdant Plains'), 0),
    (2, text(700102, 'Ashen Wastes'), 0),
    (90, text(700103, 'Training Grounds'), 1),
    (900, text(700104, 'Spatiotemporal Tower'), 2),
    (5, text(700105, 'Test Grounds'), 3),          # simulation starts only: no world map button
])

AREAS = [  # index, world, name, type, spots
    (101, 1, 'Whispering Woods', DUNGEON, [1001, 1002, 1003]),
    (102, 1, 'Misty Lake', DUNGEON, [1011, 1012]),
    (103, 1, 'Golem Ruins', BOSS_AREA, [1021, 1022]),
    (201, 2, 'Cinder Road', DUNGEON, [2001, 2002]),
    (202, 2, 'Dragon Nest', BOSS_AREA, [2021]),
    (9000, 90, 'Training Field', DUNGEON, [9001, 9002, 9003, 9004]),
    (900, 900, 'Tower', TOWER_AREA, [20001, 20002, 20003, 20004, 20005]),
    (1110, 1, 'Proving Field', DUNGEON, [113, 114]),      # world 1's last; the mission simulation starts at 113
    (1530, 5, 'Monster Test', DUNGEON, [531]),
    (1535, 5, 'Boss Test', BOSS_AREA, [9005]),
]
write('AreaInfo', 'iiiis', [(a, w, text(700200 + i, n), t, '/'.join(map(str, s)))
                            for i, (a, w, n, t, s) in enumerate(AREAS)])

# index, name, attr, view step, opened by, area, world, res, level, energy, mob levels,
# battles, mob group, clear mob, reward count, elements, cinemas (start, meet, dead)
SPOTS = [
    (1001, 'Forest Edge', OPEN | MISSION, 1, [0, 0], 101, 1, 1, 1, 3, (1, 1), (3, 3), 1, 1002, 3, [WATER, EARTH], (1, 2, 3)),
    (1002, 'Old Trail', MISSION, 1, [1001, 0], 101, 1, 1, 2, 3, (2, 3), (3, 4), 1, ELITE[1], 3, [WATER, WIND], (0, 0, 0)),
    (1003, 'Deep Woods', MISSION, 1, [1002, 0], 101, 1, 1, 3, 4, (3, 4), (3, 4), 1, ELITE[1], 3, [EARTH, WIND], (0, 0, 0)),
    (1011, 'Lake Shore', MISSION, 1, [1003, 0], 102, 1, 1, 4, 4, (4, 5), (3, 4), 2, ELITE[2], 3, [WATER], (0, 0, 0)),
    (1012, 'Sunken Pier', MISSION, 1, [1011, 0], 102, 1, 1, 5, 4, (5, 6), (4, 5), 2, ELITE[2], 3, [WATER, FIRE], (0, 0, 0)),
    (1021, 'Golem Gate', BOSS_SPOT, 2, [1003, 1012], 103, 1, 2, 5, 5, (6, 6), (1, 1), 2, BOSS[1021], 4, [EARTH], (10, 0, 11)),
    (1022, 'Golem Heart', BOSS_SPOT, 2, [1021, 0], 103, 1, 2, 8, 6, (8, 8), (1, 1), 2, BOSS[1022], 4, [EARTH, FIRE], (0, 0, 0)),
    (2001, 'Burning Road', MISSION, 1, [1022, 0], 201, 2, 1, 10, 5, (10, 11), (4, 5), 3, ELITE[3], 3, [FIRE], (0, 0, 0)),
    (2002, 'Ash Field', MISSION, 1, [2001, 0], 201, 2, 1, 11, 5, (11, 12), (4, 5), 3, ELITE[3], 3, [FIRE, WIND], (0, 0, 0)),
    (2021, 'Dragon Lair', BOSS_SPOT, 2, [2002, 0], 202, 2, 2, 12, 7, (13, 13), (1, 1), 3, BOSS[2021], 4, [FIRE], (0, 0, 0)),
    (9001, 'First Battle', OPEN | MISSION | TUTORIAL, 3, [0, 0], 9000, 90, 4, 1, 0, (1, 1), (4, 4), 1, ELITE[1], 3, [WATER], (9001, 0, 0)),
    (9002, 'Second Battle', OPEN | MISSION | TUTORIAL, 3, [0, 0], 9000, 90, 4, 1, 0, (1, 2), (4, 4), 1, ELITE[1], 3, [WATER, FIRE], (0, 0, 0)),
    (9003, 'Third Battle', OPEN | MISSION | TUTORIAL, 3, [0, 0], 9000, 90, 4, 1, 0, (2, 2), (4, 4), 1, ELITE[1], 3, [EARTH], (0, 0, 0)),
    (9004, 'Card Hunt', OPEN | TUTORIAL, 3, [0, 0], 9000, 90, 4, 1, 0, (2, 2), (1, 1), 1, ELITE[1], 0, [WIND], (0, 0, 0)),
] + [
    (20000 + f, 'Floor %d' % f, OPEN | TOWER, 2, [0, 0], 900, 900, 3, 1, 0, (2 * f - 1, 2 * f - 1), (3, 3), 1, TOWER_MOB, 0,
     [WATER, FIRE, EARTH, WIND], (0, 0, 0)) for f in range(1, 6)
] + [
    (113, 'Proving Field', MISSION, 1, [1022, 0], 1110, 1, 1, 1, 0, (1, 2), (3, 3), 1, ELITE[1], 3, [WATER, EARTH], (0, 0, 0)),
    (114, 'Proving Arena', MISSION, 1, [113, 0], 1110, 1, 1, 9, 5, (9, 10), (4, 5), 2, ELITE[2], 3, [EARTH, FIRE], (0, 0, 0)),
    (531, 'Monster Test', MISSION, 1, [0, 0], 1530, 5, 1, 1, 0, (1, 1), (1, 1), 1, ELITE[1], 0, [WATER], (0, 0, 0)),
    (9005, 'Boss Test', BOSS_SPOT, 2, [0, 0], 1535, 5, 2, 1, 0, (9, 9), (1, 1), 2, BOSS[1021], 4, [EARTH], (0, 0, 0)),
]
CLEAR_POST = {MISSION: 12, BOSS_SPOT: 21, TOWER: 0}   # GachaDrop group of the clear chests (make_item_tables.py)
rows = []
for n, (i, name, attr, step, opened, area, world, res, lv, energy, mob, battles, grp, clear, rewards, elem, cine) in enumerate(SPOTS):
    rows.append([i, name, text(700300 + n, name), attr, 'Spot_%d' % i, step] + opened +
                [area, world, res, lv, 0, 0, energy, mob[0], mob[1], battles[0], battles[1],
                 MOB_GROUP[grp], clear, 0 if attr & TUTORIAL else CLEAR_POST[attr & (MISSION | BOSS_SPOT | TOWER)], rewards]
                + (elem + [0] * 5)[:5] + list(cine))
write('SpotInfo', 'isils i ii iiii ii i ii ii iiii iiiii iii', rows)

write('ResSpot', 'isssssssss', [
    (1, '\\WORLD\\FOREST', 'Forest_Map', 'Forest_LightMap', 'Forest_Weather', '\\WORLD\\SKYBOX', 'Forest_Sky', '\\Camera', 'camera_Battle', 'BGM_04'),
    (2, '\\WORLD\\BOSS\\Golem', 'Golem_Map', 'Golem_LightMap', '', '\\WORLD\\SKYBOX', 'Boss_Sky', '\\Camera', 'camera_Boss', 'BGM_05'),
    (3, '\\WORLD\\TOWER', 'Tower_Map', 'Tower_LightMap', '', '\\WORLD\\SKYBOX', 'Tower_Sky', '\\Camera', 'camera_Tower', 'BGM_TOWER_BATTLE'),
    (4, '\\WORLD\\FOREST', 'Tutorial_Map', 'Forest_LightMap', '', '\\WORLD\\SKYBOX', 'Forest_Sky', '\\Camera', 'camera_Battle', 'BGM_04'),
])

write('CineInfo', 'iss', [
    (1, '\\CINEMA', 'Forest_Start'), (2, '\\CINEMA', 'Forest_Meet'), (3, '\\CINEMA', 'Forest_End'),
    (10, '\\CINEMA', 'Golem_Start'), (11, '\\CINEMA', 'Golem_End'), (9001, '\\CINEMA', 'Prologue_Battle'),
])
write('CineDub', 'issi', [
    (1, '\\Sound\\Dubbing', 'Dub_0001', text(700601, 'The forest is restless tonight...')),
    (2, '\\Sound\\Dubbing', 'Dub_0002', text(700602, 'Something huge is coming this way!')),
    (3, '\\Sound\\Dubbing', 'Dub_0003', text(700603, 'The golem wakes. Stand your ground!')),
])

# --- characters ------------------------------------------------------------------------------
JOBS = {1: 'KNIGHT', 2: 'ASSASSIN', 3: 'WIZARD'}
SEX = {1: 'M', 2: 'W'}
write('CharCreate', 'iiis' + 'i' * 10 + 'iii', [
    [j * 10 + s, s, j, '\\CHARACTER\\%s\\%s_%s_BONE' % (JOBS[j], JOBS[j][:3], SEX[s])] + (STARTER[j] + [0] * 10)[:10] + PETS
    for j in JOBS for s in SEX])
write('CharCreateDummy', 'iii' + 'i' * 10, [
    [base + j * 10 + s, s, j] + (DUMMY[j] + [0] * 10)[:10] for base in (0, 1000) for j in JOBS for s in SEX])

write('Formal', 'is', [(0, 'A'), (1, 'A/3/V/1/B'), (2, 'A/3/V/3/V/1/B')])    # A, A*lv+B, A*lv*lv+B
STATS = {1: ('60//300', '4//40', '6//30', '4//20'), 2: ('45//240', '5//50', '8//40', '3//15'),
         3: ('35//200', '8//80', '9//45', '2//10')}
write('CharStat', 'iisisisisii', [
    (j, 1, hp, 1, mp, 1, atk, 1, df, BASE_SKILL[j][0], BASE_SKILL[j][1])
    for j, (hp, mp, atk, df) in STATS.items()])

# level: exp to next, max energy, skill points, soul card exp / sell price / stone gold per type 1-3
write('Level', 'ilii lll iii iii', [
    (lv, 100 * lv * lv, 20 + lv, lv, 50 * lv * lv, 80 * lv * lv, 120 * lv * lv,
     100 * lv, 150 * lv, 200 * lv, 10 * lv, 15 * lv, 20 * lv) for lv in range(1, 61)])
write('ItemLevelup', 'illl iii', [
    (lv, 100 * lv, 150 * lv, 200 * lv, 100 * lv, 200 * lv, 300 * lv) for lv in range(1, 11)])

# --- tutorial ------------------------------------------------------------------------------
MESSAGE, TOUCH, DIALOG = 1, 2, 3
NOW, WAIT = 1, 2
STATIC, TOP, BOTTOM = 0, 1, 2
ENTRIES = [  # scene, spot, steps (type, action type, location, message, action, target)
    ('BattleMissionScene', 9001, [(MESSAGE, NOW, STATIC, 'Monsters! Your soul cards fight beside you.', '', ''),
                                  (MESSAGE, WAIT, STATIC, 'Defeat them all.', 'gamewin', '')]),
    ('MainLobbyScene', 0, [(MESSAGE, NOW, STATIC, 'You got a soul card. Let us look at it.', '', ''),
                           (TOUCH, NOW, BOTTOM, '', '', 'ibtn_MainButton_MonsterCard')]),
    ('SoulCardScene', 0, [(MESSAGE, WAIT, STATIC, 'Soul cards in your deck fight with you.', 'end1', '')]),
    ('MainLobbyScene', 0, [(MESSAGE, NOW, STATIC, 'New equipment! Open the inventory.', '', ''),
                           (TOUCH, NOW, BOTTOM, '', '', 'ibtn_MainButton_Inventory')]),
    ('ItemInventoryScene', 0, [(MESSAGE, WAIT, STATIC, 'Drag equipment onto your character to wear it.', 'end', '')]),
    ('BattleMissionScene', 9002, [(MESSAGE, WAIT, STATIC, 'Use your skills in battle.', 'gamewin', '')]),
    ('MainLobbyScene', 0, [(MESSAGE, NOW, STATIC, 'Reinforce your weapon.', '', ''), (TOUCH, NOW, BOTTOM, '', '', 'ibtn_MainButton_Inventory')]),
    ('ItemInventoryScene', 0, [(MESSAGE, WAIT, STATIC, 'Feed spare equipment to reinforce your weapon.', 'end', '')]),
    ('MainLobbyScene', 0, [(MESSAGE, NOW, STATIC, 'Go out on a mission.', '', ''), (TOUCH, NOW, BOTTOM, '', '', 'ibtn_MainButton_Mission')]),
    ('WorldMapScene', 9003, [(MESSAGE, NOW, STATIC, 'Pick a spot and a helper.', '', ''), (TOUCH, NOW, BOTTOM, '', '', 'ibtn_world_1'),
                             (TOUCH, NOW, BOTTOM, '', '', 'ibtn_missionButton_1'), (TOUCH, NOW, BOTTOM, '', '', 'ibtn_levelButton_1'),
                             (TOUCH, NOW, BOTTOM, '', '', 'ibtn_WithPlay'), (MESSAGE, WAIT, STATIC, '', 'end', '')]),
    ('BattleMissionScene', 9003, [(MESSAGE, WAIT, STATIC, 'Build up combos to strike harder.', 'gamewin', '')]),
    # the result of the battle before (BattleResultScene), then SoulCardScene through the menu, then the hunt
    ('BattleHuntingScene', 9004, [(MESSAGE, WAIT, STATIC, 'Open two chests for your rewards.', 'wait1', ''),
                                  (TOUCH, NOW, TOP, '', '', 'BtnMenu'), (TOUCH, NOW, BOTTOM, '', '', 'ibtn_NaviButton_MonsterCard'),
                                  (MESSAGE, WAIT, STATIC, 'Hunt other heroes for soul card pieces.', 'end1', ''),
                                  (MESSAGE, WAIT, STATIC, 'A rival hero! Fight with your soul cards.', 'start1', ''),
                                  (MESSAGE, WAIT, STATIC, 'Defeat the rival to win the hunt.', 'end1', '')]),
    ('MainLobbyScene', 0, [(MESSAGE, NOW, STATIC, 'Visit the shop.', '', ''), (TOUCH, NOW, BOTTOM, '', '', 'ibtn_MainButton_Shop')]),
    # the soul card box, then its card shown (the step with no target ends when the showing does), then back
    ('NewShopScene', 0, [(MESSAGE, NOW, STATIC, 'Here is a soul card to start with.', '', ''), (TOUCH, NOW, BOTTOM, '', '', 'ShopDragItem_0'),
                         (TOUCH, NOW, STATIC, '', '', ''), (MESSAGE, WAIT, STATIC, '', 'end', '')]),
    ('MainLobbyScene', 0, [(MESSAGE, WAIT, STATIC, 'That is all. Good luck, hero!', 'end', '')]),
]
write('TutorialData', 'isi', [(i, scene, spot) for i, (scene, spot, _) in enumerate(ENTRIES)])
steps, key = [], 700800
for i, (_, _, entry_steps) in enumerate(ENTRIES):
    for kind, action, location, message, name, target in entry_steps:
        loc = text(key, message) if message else 0
        key += 1
        steps.append((len(steps) + 1, i, kind, action, location, loc, name, target))
write('TutorialStep', 'iiiiiiss', steps)
# drops of the tutorial battles in order, per job: item or soul card indexes / element indexes
write('TutorialItem', 'isssss s', [
    (0, '%d/%d' % (STARTER[1][0], TUTORIAL_PET), '1/1', '%d/%d' % (STARTER[2][0], TUTORIAL_PET), '1/1', '%d/%d' % (STARTER[3][0], TUTORIAL_PET), '1/1'),
    (1, str(GROWTH_STONE), '2', str(GROWTH_STONE), '2', str(GROWTH_STONE), '2'),
    (2, str(STARTER[1][1]), '3', str(STARTER[2][1]), '3', str(STARTER[3][1]), '3'),
])

# --- mail, attendance, tower, ranking, tips ---------------------------------------------------
USER, SYSTEM, GM, EVENT, GACHA = 1 << 1, 1 << 2, 1 << 3, 1 << 4, 1 << 5
D = '{0} x {1}'
POSTS = [  # index, attr, sender, description, memo, item, expires
    (1, USER, 0, 'A present from a friend: ' + D, 0, ENERGY_DRINK, 7),
    (2, SYSTEM, 'System', 'Reward: ' + D, 0, GOLD, 7),
    (3, GM, 'Game Master', 'A gift from the team: ' + D, 0, DIAMOND, 0),
    (4, EVENT, 'Event', 'Event reward: ' + D, 0, RUBY, 7),
    (5, SYSTEM | GACHA, 'System', 'A treasure chest! Open it to see what is inside.', '1 chest', 0, 7),
    (10, SYSTEM, 'Attendance', 'Attendance reward: ' + D, 0, GOLD, 7),
    (11, SYSTEM, 'Attendance', 'Attendance reward: ' + D, 0, RUBY, 7),
    (12, SYSTEM, 'Attendance', 'Attendance reward: ' + D, 0, HP_POTION, 7),
    (13, SYSTEM, 'Attendance', 'Attendance reward: ' + D, 0, DIAMOND, 7),
    (14, SYSTEM, 'Attendance', 'Attendance reward: ' + D, 0, STARTER[1][1], 7),
    (20, SYSTEM, 'Tower', 'Tower reward: ' + D, 0, GOLD, 7),
    (21, SYSTEM, 'Tower', 'Tower reward: ' + D, 0, GROWTH_STONE, 7),
    (22, SYSTEM, 'Tower', 'Tower reward: ' + D, 0, DIAMOND, 7),
    (30, SYSTEM, 'Ranking', 'Weekly ranking reward: ' + D, 0, DIAMOND, 7),
    (31, SYSTEM, 'Ranking', 'Weekly ranking reward: ' + D, 0, RUBY, 7),
    # a user's message (a ranking win's): no description shows the sender's text; the slot wants an item row
    (40, 0, 0, 0, 0, HP_POTION, 7),
]
rows = []
for n, (i, attr, sender, desc, memo, item, expire) in enumerate(POSTS):
    rows.append((i, attr, text(701000 + n, sender) if sender else 0, text(701100 + n, desc) if desc else 0,
                 text(701200 + n, memo) if memo else 0, item, expire, '\\ICON\\COMMON', 'Gacha_Box' if attr & GACHA else ''))
write('PostInfo', 'iliiiiiss', rows)

ODD = [(10, 1000), (11, 5), (12, 3), (10, 2000), (13, 5), (11, 10), (14, 1)]
for name, shift in (('AttendenceRewardOdd', 0), ('AttendenceRewardEven', 3)):
    write(name, 'issss', [(day, str(ODD[(day + shift) % 7][0]), str(ODD[(day + shift) % 7][1]), '\\ICON\\COMMON',
                          'Attendance_%d' % ODD[(day + shift) % 7][0]) for day in range(1, 29)])

write('TowerSet', 'ii' + 'ii' * 5 + 'ii' * 3, [
    [f, 20000 + f, 20, 500 * f, 21, f, 0, 0, 0, 0, 0, 0, 20, 1000 * f, 22, 1, 0, 0] for f in range(1, 6)])

write('RankBattleMsg', 'ii', [(i, text(701300 + i, m)) for i, m in enumerate(
    ['Good game!', 'Too easy!', 'Better luck next time.', 'My soul cards are unstoppable!', 'See you at the top!'], 1)])
REWARDS = [  # index, type (1 rank, 2 rank rate, 3 battles joined), range, name, reward name, posts
    (1, 1, 1, 1, '1st', '300 diamonds', '30'), (2, 1, 2, 10, '2nd - 10th', '200 diamonds', '30'),
    (3, 2, 0, 100, 'Top 10%', '100 diamonds', '30'), (4, 2, 101, 1000, 'Everyone else', '50 rubies', '31'),
    (5, 3, 10, 9999, '10 battles', '30 rubies', '31'), (6, 3, 1, 9, '1 battle', '10 rubies', '31'),
]
write('RankBattleReward', 'iiiiiis', [(i, t, lo, hi, text(701400 + i, n), text(701500 + i, r), p)
                                      for i, t, lo, hi, n, r, p in REWARDS])

INIT, BATTLE, WORLDMAP, TUTORIAL_TIP = 1 << 1, 1 << 2, 1 << 3, 1 << 4
TIPS = [(INIT, 'Log in every day for attendance rewards.'), (BATTLE, 'Fill the combo gauge for a powerful attack.'),
        (BATTLE | WORLDMAP, 'Soul cards of the right element deal more damage.'), (WORLDMAP, 'Clear spots to open new areas.'),
        (TUTORIAL_TIP, 'Follow the arrows to learn the basics.'), (INIT | WORLDMAP, 'Friends can help you in battle.')]
write('LoadingTooltip', 'ili', [(i, attr, text(701600 + i, t)) for i, (attr, t) in enumerate(TIPS, 1)])

write('ResCharCostume', 'iiiiiiiii', [(1, 1, 2, 4, 5, 6, 7, 8, 3)])

text(700000, 'New spots are open: {0}')
set_texts(TEXTS, 700000, 709999)
