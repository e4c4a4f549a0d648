-- Translation database: one row per English text, one column per language (the ProductLanguages names).
CREATE TABLE IF NOT EXISTS [LanguageStrings] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [English] TEXT, [Arabic] TEXT, [Danish] TEXT, [Dutch] TEXT, [Finnish] TEXT, [French] TEXT, [German] TEXT,
    [Greek] TEXT, [Italian] TEXT, [Hebrew] TEXT, [Norwegian] TEXT, [Portuguese] TEXT, [Spanish] TEXT,
    [Swedish] TEXT, [Turkish] TEXT, [Other] TEXT
);
-- Font and text direction of each language, one row per language.
CREATE TABLE IF NOT EXISTS [LanguageSettings] (
    [ID] INTEGER PRIMARY KEY AUTOINCREMENT,
    [Language] TEXT,
    [FontName] TEXT,
    [RightToLeft] INTEGER
);
