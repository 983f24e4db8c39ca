-- The tables that the service uses, as ApplicationDbContext maps them.
CREATE TABLE IF NOT EXISTS "RoutingInfoes" (
    "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
    "Ip" TEXT,
    "BranchCode" TEXT
);

CREATE TABLE IF NOT EXISTS "ActivityLogs" (
    "Id" INTEGER PRIMARY KEY AUTOINCREMENT,
    "ActivityDate" DATETIME NOT NULL,
    "Action" TEXT,
    "DeviceID" TEXT,
    "UserName" TEXT,
    "Notice" TEXT,
    "ApiUrl" TEXT,
    "StatusCode" TEXT,
    "BranchUrl" TEXT,
    "ResDate" DATETIME
);
