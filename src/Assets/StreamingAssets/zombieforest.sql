-- Zombie Forest save: schema and first rows. SQL.cs runs this whole script once,
-- when the save file does not exist yet. Index comments give each value's position
-- in the row as the scripts read it (Query(..., n)[index]).

CREATE TABLE Player     (Name TEXT, Head INTEGER, Body INTEGER, Legs INTEGER, Gun TEXT, Lvl INTEGER);
CREATE TABLE Resources  (Bullets INTEGER, Food INTEGER, Water INTEGER, Wood INTEGER, Stone INTEGER, Metal INTEGER, Med INTEGER);
CREATE TABLE Buildings  (SingleBed INTEGER, CraftingTools INTEGER, AnimalTrap INTEGER, WaterFilter INTEGER);
CREATE TABLE Settings   (Sounds INTEGER, Music INTEGER, Lang TEXT, Track INTEGER);
CREATE TABLE Progress   (Name TEXT, Value INTEGER);
CREATE TABLE Defend     (Name TEXT, Type TEXT, Health INTEGER);
CREATE TABLE People     (Name TEXT, Gun TEXT, Lvl INTEGER, Skin INTEGER);
CREATE TABLE Raidpeople (Name TEXT, Gun TEXT, Lvl INTEGER, Skin INTEGER);
CREATE TABLE Guns       (Gun TEXT, Lvl INTEGER, Owner TEXT);
CREATE TABLE Raidguns   (Gun TEXT, Lvl INTEGER, Owner TEXT);
CREATE TABLE Records    (Name TEXT, Head INTEGER, Days INTEGER, Killed INTEGER, Dead INTEGER, Score INTEGER);

-- Head '0' means no character yet (Play opens character creation).
INSERT INTO Player    VALUES ('0', 0, 0, 0, 'Dragunov', 1);
INSERT INTO Resources VALUES (200, 10, 10, 10, 10, 10, 10);
INSERT INTO Buildings VALUES (0, 0, 0, 0);
-- Lang '0': not chosen yet, picked from the system language on first start.
INSERT INTO Settings  VALUES (1, 1, '0', 1);
INSERT INTO Defend    VALUES ('Block', 'Wood', 600), ('Pin', '1', 600);
INSERT INTO Progress  VALUES
    ('Day', 1), ('Completed', 0), ('Actions', 3), ('Killed', 0), ('Dead', 0),
    ('Prenight', 0), ('Raidtime', 6), ('Totalkilled', 0), ('Totaldays', 0), ('Totaldead', 0),
    ('Highscore', 0), ('Feedback', 0), ('Premium', 0);

-- Texts, one row per language. Language index 40 must stay exactly 'Lvl' / 'Ур.'
-- (Gunitem strips "Lvl " / "Ур. " to get the level back).

CREATE TABLE Language (
    Lang TEXT, T1 TEXT, T2 TEXT, T3 TEXT, T4 TEXT, T5 TEXT, T6 TEXT, T7 TEXT, T8 TEXT, T9 TEXT,
    T10 TEXT, T11 TEXT, T12 TEXT, T13 TEXT, T14 TEXT, T15 TEXT, T16 TEXT, T17 TEXT, T18 TEXT, T19 TEXT,
    T20 TEXT, T21 TEXT, T22 TEXT, T23 TEXT, T24 TEXT, T25 TEXT, T26 TEXT, T27 TEXT, T28 TEXT, T29 TEXT,
    T30 TEXT, T31 TEXT, T32 TEXT, T33 TEXT, T34 TEXT, T35 TEXT, T36 TEXT, T37 TEXT, T38 TEXT, T39 TEXT,
    T40 TEXT, T41 TEXT, T42 TEXT, T43 TEXT, T44 TEXT, T45 TEXT, T46 TEXT, T47 TEXT, T48 TEXT, T49 TEXT,
    T50 TEXT, T51 TEXT, T52 TEXT, T53 TEXT, T54 TEXT, T55 TEXT, T56 TEXT, T57 TEXT, T58 TEXT, T59 TEXT,
    T60 TEXT, T61 TEXT, T62 TEXT, T63 TEXT, T64 TEXT, T65 TEXT, T66 TEXT, T67 TEXT, T68 TEXT, T69 TEXT,
    T70 TEXT, T71 TEXT, T72 TEXT, T73 TEXT, T74 TEXT, T75 TEXT, T76 TEXT, T77 TEXT, T78 TEXT, T79 TEXT,
    T80 TEXT, T81 TEXT, T82 TEXT, T83 TEXT, T84 TEXT, T85 TEXT, T86 TEXT, T87 TEXT, T88 TEXT, T89 TEXT,
    T90 TEXT, T91 TEXT, T92 TEXT, T93 TEXT, T94 TEXT, T95 TEXT, T96 TEXT, T97 TEXT, T98 TEXT, T99 TEXT,
    T100 TEXT, T101 TEXT, T102 TEXT, T103 TEXT, T104 TEXT, T105 TEXT, T106 TEXT, T107 TEXT, T108 TEXT, T109 TEXT,
    T110 TEXT, T111 TEXT, T112 TEXT, T113 TEXT, T114 TEXT, T115 TEXT, T116 TEXT, T117 TEXT, T118 TEXT, T119 TEXT,
    T120 TEXT, T121 TEXT, T122 TEXT, T123 TEXT, T124 TEXT, T125 TEXT, T126 TEXT, T127 TEXT, T128 TEXT, T129 TEXT
);

INSERT INTO Language VALUES (
    'EN',  -- 0
    'Main menu',  -- 1
    'Play',  -- 2
    'Settings',  -- 3
    'Help',  -- 4
    'Leaderboard',  -- 5
    'Quit',  -- 6
    'Sounds',  -- 7
    'Music',  -- 8
    'On',  -- 9
    'Off',  -- 10
    'Reset progress',  -- 11
    'Do you really want to quit?',  -- 12
    'Your best games on this device. Tap Global to compare your score with players all over the world.',  -- 13
    'Achievements',  -- 14
    'Global',  -- 15
    'Create a character',  -- 16
    'Name',  -- 17
    'Enter a name...',  -- 18
    'Random',  -- 19
    'Warning',  -- 20
    'Please enter your character''s name.',  -- 21
    'Day',  -- 22
    'Night',  -- 23
    'Skip',  -- 24
    'Building',  -- 25
    'Single bed',  -- 26
    'Crafting tools',  -- 27
    'Animal trap',  -- 28
    'Water filter',  -- 29
    'Room for one more survivor in your camp.',  -- 30
    'Let you make bullets. One set is enough.',  -- 31
    'Catches up to 2 food every night.',  -- 32
    'Gives up to 2 water every night.',  -- 33
    'Build',  -- 34
    'Free people:',  -- 35
    'Time until morning:',  -- 36
    'min',  -- 37
    'sec',  -- 38
    'Survivors',  -- 39
    'Lvl',  -- 40
    'Exchange',  -- 41
    'You give',  -- 42
    'You get',  -- 43
    'Exchange',  -- 44
    'Guns',  -- 45
    'Choose a gun',  -- 46
    'Level',  -- 47
    'Upgrade cost',  -- 48
    'Upgrade',  -- 49
    'Range',  -- 50
    'Rate of fire',  -- 51
    'Magazine',  -- 52
    'Damage',  -- 53
    'Pause',  -- 54
    'Resume',  -- 55
    'New survivor',  -- 56
    'Gun:',  -- 57
    'A survivor has died',  -- 58
    'Died of hunger.',  -- 59
    'Died of thirst.',  -- 60
    'Game over',  -- 61
    'You ran out of food.',  -- 62
    'You ran out of water.',  -- 63
    'The zombies broke into your camp.',  -- 64
    'New record!',  -- 65
    'Zombies killed',  -- 66
    'Survivors lost',  -- 67
    'Days survived',  -- 68
    'Score',  -- 69
    'The longer you survive and the more zombies you kill, the higher your score. Every survivor you lose costs you points. Try to beat your record!',  -- 70
    'Share',  -- 71
    'Wooden barricade',  -- 72
    'Stone barricade',  -- 73
    'Metal barricade',  -- 74
    'Small spikes',  -- 75
    'Big spikes',  -- 76
    'Circular saw',  -- 77
    'Holds the zombies back at the camp. Strength: 600.',  -- 78
    'A sturdier barricade. Strength: 1200.',  -- 79
    'The strongest barricade. Strength: 1800.',  -- 80
    'Wound the zombies that walk over them. Damage: 20. Strength: 600.',  -- 81
    'Hit twice as hard and twice as often. Damage: 40. Strength: 1200.',  -- 82
    'Cuts the zombies three times as hard and as fast. Damage: 60. Strength: 1800.',  -- 83
    'Make 50 bullets. Needs crafting tools.',  -- 84
    'Make 100 bullets. Needs crafting tools.',  -- 85
    'Bullets',  -- 86
    'Change gun',  -- 87
    'Choose a gun',  -- 88
    'Take',  -- 89
    'The hero can only use sniper rifles: Dragunov, M21 and Remington.',  -- 90
    'Music track',  -- 91
    'Forest',  -- 92
    'Epic',  -- 93
    'Ska',  -- 94
    'Reset all progress? This cannot be undone.',  -- 95
    'Progress has been reset.',  -- 96
    'Raid',  -- 97
    'Choose team',  -- 98
    'Start',  -- 99
    'Bullets',  -- 100
    'Medkits',  -- 101
    'Duration',  -- 102
    '2 hours',  -- 103
    '4 hours',  -- 104
    '6 hours',  -- 105
    'Team',  -- 106
    'Who goes on the raid?',  -- 107
    'You can take',  -- 108
    'with you.',  -- 109
    'OK',  -- 110
    'Too many survivors chosen.',  -- 111
    'Choose how long the raid will last.',  -- 112
    'Choose survivors for the raid.',  -- 113
    'Take bullets and medkits with you.',  -- 114
    'Raid in progress',  -- 115
    'The team is back',  -- 116
    'Your reward',  -- 117
    'People',  -- 118
    'Resources',  -- 119
    'Close',  -- 120
    'You need crafting tools to make bullets.',  -- 121
    'Finish all tasks before skipping the night.',  -- 122
    'Achievements',  -- 123
    'Enjoying the game? Please rate it!',  -- 124
    'Not now',  -- 125
    'Never',  -- 126
    'Rate',  -- 127
    'You already have crafting tools.',  -- 128
    'Not enough time left tonight for this raid. Hours left:'  -- 129
);

INSERT INTO Language VALUES (
    'RU',  -- 0
    'Главное меню',  -- 1
    'Играть',  -- 2
    'Настройки',  -- 3
    'Помощь',  -- 4
    'Рекорды',  -- 5
    'Выход',  -- 6
    'Звуки',  -- 7
    'Музыка',  -- 8
    'Вкл.',  -- 9
    'Выкл.',  -- 10
    'Сбросить прогресс',  -- 11
    'Вы действительно хотите выйти?',  -- 12
    'Ваши лучшие игры на этом устройстве. Нажмите «Весь мир», чтобы сравнить свой результат с игроками со всего мира.',  -- 13
    'Достижения',  -- 14
    'Весь мир',  -- 15
    'Создание персонажа',  -- 16
    'Имя',  -- 17
    'Введите имя...',  -- 18
    'Случайное',  -- 19
    'Внимание',  -- 20
    'Пожалуйста, введите имя персонажа.',  -- 21
    'День',  -- 22
    'Ночь',  -- 23
    'Пропустить',  -- 24
    'Строительство',  -- 25
    'Кровать',  -- 26
    'Инструменты',  -- 27
    'Ловушка',  -- 28
    'Фильтр для воды',  -- 29
    'Ещё одно место для выжившего в лагере.',  -- 30
    'Позволяют изготавливать патроны. Достаточно одного набора.',  -- 31
    'Каждую ночь приносит до 2 единиц еды.',  -- 32
    'Каждую ночь даёт до 2 единиц воды.',  -- 33
    'Построить',  -- 34
    'Свободные люди:',  -- 35
    'До утра:',  -- 36
    'мин',  -- 37
    'сек',  -- 38
    'Выжившие',  -- 39
    'Ур.',  -- 40
    'Обмен',  -- 41
    'Вы отдаёте',  -- 42
    'Вы получаете',  -- 43
    'Обменять',  -- 44
    'Оружие',  -- 45
    'Выберите оружие',  -- 46
    'Уровень',  -- 47
    'Стоимость улучшения',  -- 48
    'Улучшить',  -- 49
    'Дальность',  -- 50
    'Скорострельность',  -- 51
    'Магазин',  -- 52
    'Урон',  -- 53
    'Пауза',  -- 54
    'Продолжить',  -- 55
    'Новый выживший',  -- 56
    'Оружие:',  -- 57
    'Выживший погиб',  -- 58
    'Причина смерти: голод.',  -- 59
    'Причина смерти: жажда.',  -- 60
    'Игра окончена',  -- 61
    'У вас закончилась еда.',  -- 62
    'У вас закончилась вода.',  -- 63
    'Зомби прорвались в лагерь.',  -- 64
    'Новый рекорд!',  -- 65
    'Убито зомби',  -- 66
    'Погибло выживших',  -- 67
    'Прожито дней',  -- 68
    'Очки',  -- 69
    'Чем дольше вы продержитесь и чем больше зомби убьёте, тем больше очков получите. Каждый погибший выживший отнимает очки. Попробуйте побить свой рекорд!',  -- 70
    'Поделиться',  -- 71
    'Деревянная баррикада',  -- 72
    'Каменная баррикада',  -- 73
    'Железная баррикада',  -- 74
    'Малые шипы',  -- 75
    'Большие шипы',  -- 76
    'Циркулярная пила',  -- 77
    'Задерживает зомби у лагеря. Прочность: 600.',  -- 78
    'Более крепкая баррикада. Прочность: 1200.',  -- 79
    'Самая крепкая баррикада. Прочность: 1800.',  -- 80
    'Ранят зомби, которые по ним идут. Урон: 20. Прочность: 600.',  -- 81
    'Бьют вдвое сильнее и вдвое чаще. Урон: 40. Прочность: 1200.',  -- 82
    'Режет зомби втрое сильнее и втрое быстрее. Урон: 60. Прочность: 1800.',  -- 83
    'Изготовить 50 патронов. Нужны инструменты.',  -- 84
    'Изготовить 100 патронов. Нужны инструменты.',  -- 85
    'Патроны',  -- 86
    'Сменить оружие',  -- 87
    'Выбор оружия',  -- 88
    'Взять',  -- 89
    'Главный герой может пользоваться только снайперскими винтовками: Dragunov, M21 и Remington.',  -- 90
    'Мелодия',  -- 91
    'Лес',  -- 92
    'Эпичная',  -- 93
    'Ска',  -- 94
    'Сбросить весь прогресс? Это действие нельзя отменить.',  -- 95
    'Прогресс сброшен.',  -- 96
    'Рейд',  -- 97
    'Выбрать отряд',  -- 98
    'Начать',  -- 99
    'Патроны',  -- 100
    'Аптечки',  -- 101
    'Длительность',  -- 102
    '2 часа',  -- 103
    '4 часа',  -- 104
    '6 часов',  -- 105
    'Отряд',  -- 106
    'Кто пойдёт в рейд?',  -- 107
    'Вы можете взять с собой',  -- 108
    'чел.',  -- 109
    'ОК',  -- 110
    'Выбрано слишком много выживших.',  -- 111
    'Выберите длительность рейда.',  -- 112
    'Выберите выживших для рейда.',  -- 113
    'Возьмите с собой патроны и аптечки.',  -- 114
    'Идёт рейд',  -- 115
    'Отряд вернулся',  -- 116
    'Ваша награда',  -- 117
    'Люди',  -- 118
    'Ресурсы',  -- 119
    'Закрыть',  -- 120
    'Для изготовления патронов нужны инструменты.',  -- 121
    'Завершите все задачи, прежде чем пропустить ночь.',  -- 122
    'Достижения',  -- 123
    'Нравится игра? Оцените её!',  -- 124
    'Не сейчас',  -- 125
    'Никогда',  -- 126
    'Оценить',  -- 127
    'У вас уже есть инструменты.',  -- 128
    'Этой ночью на такой рейд не хватит времени. Осталось часов:'  -- 129
);

-- Help: 1 'Page', 2 'of', then title and text of each of the 8 pages.

CREATE TABLE Help (
    Lang TEXT, H1 TEXT, H2 TEXT, H3 TEXT, H4 TEXT, H5 TEXT, H6 TEXT, H7 TEXT, H8 TEXT, H9 TEXT,
    H10 TEXT, H11 TEXT, H12 TEXT, H13 TEXT, H14 TEXT, H15 TEXT, H16 TEXT, H17 TEXT, H18 TEXT
);

INSERT INTO Help VALUES (
    'EN',  -- 0
    'Page',  -- 1
    'of',  -- 2
    'Zombie waves',  -- 3
    'Every day a wave of zombies comes out of the forest. Your hero and the survivors shoot at them by themselves as long as you have bullets, and the speed button makes the fight go faster. Each day the wave is bigger and the zombies are tougher. Killed zombies sometimes drop bullets, food, water or materials. If a zombie reaches your camp, the game is over.',  -- 4
    'Night and free people',  -- 5
    'After the wave night falls: time to rest and prepare. Every task (building, exchange, upgrading a gun or a raid) takes one free person until it is done. Each night every person eats 2 food and drinks 2 water; when there is none left, survivors die of hunger or thirst. If you have a free bed, a new survivor may join you. The night ends when the time runs out, or tap Skip once all tasks are finished.',  -- 6
    'Buildings',  -- 7
    'Build with wood, stone and metal. Beds make room for new survivors, the animal trap and the water filter bring food and water every night, and crafting tools let you make bullets. Barricades hold the zombies back in front of the camp, while spikes and the circular saw wound them on the way. A damaged barricade does not repair itself, so build a new one in time.',  -- 8
    'Exchange',  -- 9
    'Too much of one thing and too little of another? Exchange it. Choose what you give, how much, and what you want in return. Food, water, medkits and bullets are worth more than wood, stone and metal. You can also exchange guns that nobody uses. An exchange takes one free person and some time.',  -- 10
    'Guns and upgrades',  -- 11
    'There are 13 guns: pistols, submachine guns, assault rifles, shotguns and sniper rifles. Every gun has a level, and a higher level means more range, rate of fire, magazine size and damage. Upgrade guns with wood and metal; an upgrade takes one free person and some time. The hero only uses sniper rifles. Give any survivor a better gun with the Change gun button.',  -- 12
    'Raids',  -- 13
    'At night you can send a team to search abandoned houses for supplies, guns and new people. Choose the team, give it bullets and medkits, and choose how long the raid lasts: you have 6 hours every night. The colour of a house tells how many zombies are inside: green houses are safer, red ones are dangerous but hold more loot. Survivors can die on a raid, and medkits heal the wounded.',  -- 14
    'Other survivors',  -- 15
    'On the way home your team may meet other people. Friendly survivors offer an exchange, but you can also attack them. Marauders want to be paid to let you pass: pay them or fight. In a battle both sides shoot until one of them is wiped out. The winner takes the bullets, medkits and guns of the other side.',  -- 16
    'Score',  -- 17
    'When the game is over, your score is the number of days survived multiplied by the difference between the zombies killed and the survivors lost. Your best games go to the leaderboard. Every zombie you kill also counts towards your level, which is recalculated after each game and sets the lowest level of the guns you start with and find.'  -- 18
);

INSERT INTO Help VALUES (
    'RU',  -- 0
    'Страница',  -- 1
    'из',  -- 2
    'Волны зомби',  -- 3
    'Каждый день из леса выходит волна зомби. Герой и выжившие стреляют по ним сами, пока у вас есть патроны, а кнопка скорости ускоряет бой. С каждым днём волна больше, а зомби крепче. Иногда убитые зомби оставляют патроны, еду, воду или материалы. Если зомби доберётся до лагеря, игра окончена.',  -- 4
    'Ночь и свободные люди',  -- 5
    'После волны наступает ночь: время отдохнуть и подготовиться. Каждая задача (строительство, обмен, улучшение оружия или рейд) занимает одного свободного человека, пока не будет выполнена. Каждую ночь каждый человек съедает 2 единицы еды и выпивает 2 единицы воды; если их не осталось, выжившие умирают от голода или жажды. Если есть свободная кровать, к вам может присоединиться новый выживший. Ночь заканчивается, когда выйдет время, или нажмите «Пропустить», когда все задачи будут выполнены.',  -- 6
    'Строительство',  -- 7
    'Для строительства нужны дерево, камень и железо. Кровати дают места для новых выживших, ловушка и фильтр каждую ночь приносят еду и воду, а инструменты позволяют изготавливать патроны. Баррикады задерживают зомби перед лагерем, а шипы и циркулярная пила ранят их на подходе. Повреждённая баррикада сама не чинится, поэтому вовремя стройте новую.',  -- 8
    'Обмен',  -- 9
    'Чего-то слишком много, а чего-то не хватает? Обменяйте. Выберите, что и сколько вы отдаёте и что хотите получить взамен. Еда, вода, аптечки и патроны ценятся дороже дерева, камня и железа. Можно обменять и оружие, которым никто не пользуется. Обмен занимает одного свободного человека и некоторое время.',  -- 10
    'Оружие и улучшения',  -- 11
    'В игре 13 видов оружия: пистолеты, пистолеты-пулемёты, автоматы, дробовики и снайперские винтовки. У каждого оружия есть уровень: чем он выше, тем больше дальность, скорострельность, магазин и урон. Оружие улучшается за дерево и железо; улучшение занимает одного свободного человека и некоторое время. Главный герой пользуется только снайперскими винтовками. Любому выжившему можно дать оружие получше кнопкой «Сменить оружие».',  -- 12
    'Рейды',  -- 13
    'Ночью можно отправить отряд обыскивать заброшенные дома в поисках припасов, оружия и новых людей. Выберите отряд, выдайте ему патроны и аптечки и выберите длительность рейда: каждую ночь у вас есть 6 часов. Цвет дома показывает, сколько в нём зомби: зелёные дома безопаснее, а в красных опасно, зато и добычи больше. В рейде выжившие могут погибнуть, а аптечки лечат раненых.',  -- 14
    'Другие выжившие',  -- 15
    'По дороге домой отряд может встретить других людей. Дружелюбные выжившие предложат обмен, но на них можно и напасть. Мародёры потребуют плату за проход: заплатите или сражайтесь. В бою обе стороны стреляют, пока одна из них не будет уничтожена. Победитель забирает патроны, аптечки и оружие другой стороны.',  -- 16
    'Очки',  -- 17
    'Когда игра окончена, очки считаются так: число прожитых дней, умноженное на разницу между убитыми зомби и погибшими выжившими. Лучшие игры попадают в таблицу рекордов. Каждый убитый зомби также идёт в счёт вашего уровня: он пересчитывается после каждой игры и задаёт наименьший уровень оружия, с которым вы начинаете и которое находите.'  -- 18
);

-- Billing: 1 shop, 2 no-ads title, 3 donation title, 4 buy, 5 restore, 6-9 prices (no ads, donations 1-3), 10 purchased.

CREATE TABLE Billing (
    Lang TEXT, B1 TEXT, B2 TEXT, B3 TEXT, B4 TEXT, B5 TEXT, B6 TEXT, B7 TEXT, B8 TEXT, B9 TEXT,
    B10 TEXT
);

INSERT INTO Billing VALUES (
    'EN',  -- 0
    'Shop',  -- 1
    'Disable ads',  -- 2
    'Donation',  -- 3
    'Buy',  -- 4
    'Restore purchases',  -- 5
    '$1.99',  -- 6
    '$0.99',  -- 7
    '$2.99',  -- 8
    '$4.99',  -- 9
    'Purchased'  -- 10
);

INSERT INTO Billing VALUES (
    'RU',  -- 0
    'Магазин',  -- 1
    'Отключить рекламу',  -- 2
    'Пожертвование',  -- 3
    'Купить',  -- 4
    'Восстановить покупки',  -- 5
    '$1.99',  -- 6
    '$0.99',  -- 7
    '$2.99',  -- 8
    '$4.99',  -- 9
    'Куплено'  -- 10
);
