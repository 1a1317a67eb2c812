-- Schema of Badge.db, the local badge database (DataManeger.cs): one row per badge the server reports.
CREATE TABLE IF NOT EXISTS badge(key TEXT, item_id INTEGER, chara_id INTEGER, set_id INTEGER, value INTEGER);
