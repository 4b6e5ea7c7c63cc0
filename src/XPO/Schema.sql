-- Schema of the add-in's data store (SQLite), one table per persistent class of src/XPO: table named
-- after the class, a column named after each persistent property. A reference to another object is
-- its Oid; a Size is the text "W,H"; bool and enum values are integers. Create the database with:
--   mkdir -p ~/.local/share && sqlite3 ~/.local/share/SolreniaRDPClient.db < src/XPO/Schema.sql

CREATE TABLE IF NOT EXISTS "CameraScannerSetting" (
    "Oid" INTEGER PRIMARY KEY AUTOINCREMENT,
    "DeviceID" TEXT,
    "Name" TEXT,
    "ScannerType" INTEGER NOT NULL DEFAULT 0
);

CREATE INDEX IF NOT EXISTS "iDeviceID_CameraScannerSetting" ON "CameraScannerSetting" ("DeviceID");

CREATE TABLE IF NOT EXISTS "CameraScannerProfile" (
    "Oid" INTEGER PRIMARY KEY AUTOINCREMENT,
    "ProfileName" TEXT,
    "CameraScannerSetting" INTEGER,
    "IsDefault" INTEGER NOT NULL DEFAULT 0,
    "AutoSkew" INTEGER NOT NULL DEFAULT 0,
    "AutoTrim" INTEGER NOT NULL DEFAULT 0,
    "Tolerance" INTEGER NOT NULL DEFAULT 240,
    "MinimumArea" INTEGER NOT NULL DEFAULT 0,
    "Zoom" INTEGER NOT NULL DEFAULT 0,
    "Hpos" INTEGER NOT NULL DEFAULT 0,
    "Vpos" INTEGER NOT NULL DEFAULT 0,
    "FrameSize" TEXT NOT NULL DEFAULT '0,0',
    "FrameRate" INTEGER NOT NULL DEFAULT 0,
    "Brightness" INTEGER NOT NULL DEFAULT 0,
    "Contrast" INTEGER NOT NULL DEFAULT 0,
    "Deflate" INTEGER NOT NULL DEFAULT 0,
    "CurrentIntent" TEXT
);

CREATE INDEX IF NOT EXISTS "iCameraScannerSetting_CameraScannerProfile" ON "CameraScannerProfile" ("CameraScannerSetting");

CREATE TABLE IF NOT EXISTS "SystemSettings" (
    "Oid" INTEGER PRIMARY KEY AUTOINCREMENT,
    "LastUsedDevice" TEXT
);
