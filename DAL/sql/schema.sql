-- The agent back office's database (T-SQL): tables, then the stored procedures. Batches are
-- separated by GO lines. Bet categories (getapidata.Game): 1 live (zr), 2 electronic (dz),
-- 3 fishing (by), 4 sport (ty), 5 chess (qp), 6 lottery (cp), 7 six-lottery (lhc).

CREATE TABLE usertable (
    id int IDENTITY(1,1) PRIMARY KEY,
    username nvarchar(50) NOT NULL,
    password nvarchar(50) NOT NULL,
    myname nvarchar(50) NULL,
    myphone nvarchar(50) NULL,
    mybankname nvarchar(50) NULL,
    mybanknum nvarchar(50) NULL,
    mybankaddress nvarchar(200) NULL,
    myoutmoneypassword nvarchar(50) NULL,
    regwebsite nvarchar(200) NULL,
    regaddress nvarchar(200) NULL,
    regip nvarchar(50) NULL,
    regdatetime datetime NOT NULL DEFAULT getdate(),
    loginaddress nvarchar(200) NULL,
    loginip nvarchar(50) NULL,
    logindatetime datetime NOT NULL DEFAULT getdate(),
    logincount int NOT NULL DEFAULT 0,
    online smallint NOT NULL DEFAULT 0,
    lastonlinedatetime datetime NOT NULL DEFAULT getdate(),
    mymoney int NOT NULL DEFAULT 0,
    is_stop bit NOT NULL DEFAULT 0,
    is_agent bit NOT NULL DEFAULT 0,
    is_blacklist bit NOT NULL DEFAULT 0,
    addagent bit NOT NULL DEFAULT 0,
    agentid int NOT NULL DEFAULT 0,
    agentset nvarchar(max) NULL,
    gamepassword nvarchar(50) NULL,
    ptgradeid int NOT NULL DEFAULT 0,
    agentgradeid int NOT NULL DEFAULT 0,
    agent_balance int NOT NULL DEFAULT 0
)
GO
CREATE TABLE moneydata (
    id int IDENTITY(1,1) PRIMARY KEY,
    username nvarchar(50) NOT NULL,
    moneynum int NOT NULL,
    moneytype smallint NOT NULL,
    billno nvarchar(100) NULL,
    moneystatus smallint NOT NULL DEFAULT 0,
    inputtime datetime NOT NULL DEFAULT getdate(),
    beizhu nvarchar(max) NULL
)
GO
CREATE TABLE converrecord (
    Id int IDENTITY(1,1) PRIMARY KEY,
    UserName nvarchar(50) NOT NULL,
    CreateTime datetime NOT NULL,
    CovertType nvarchar(50) NULL,
    ConvertMoney real NOT NULL,
    OldMoney real NOT NULL,
    NewMoney real NOT NULL,
    CovertText nvarchar(max) NULL,
    IsComplete bit NOT NULL
)
GO
CREATE TABLE cutproportion (
    id int IDENTITY(1,1) PRIMARY KEY,
    grade nvarchar(50) NULL,
    fs_sixlottery decimal(18,4) NOT NULL DEFAULT 0,
    fs_live decimal(18,4) NOT NULL DEFAULT 0,
    fs_game decimal(18,4) NOT NULL DEFAULT 0,
    fs_lottery decimal(18,4) NOT NULL DEFAULT 0,
    fs_fish decimal(18,4) NOT NULL DEFAULT 0,
    fs_chess decimal(18,4) NOT NULL DEFAULT 0,
    fs_sport decimal(18,4) NOT NULL DEFAULT 0,
    usertype int NOT NULL,
    fstype int NOT NULL,
    is_default bit NOT NULL DEFAULT 0
)
GO
CREATE TABLE lowercutproportion (
    id int IDENTITY(1,1) PRIMARY KEY,
    fs_live decimal(18,4) NOT NULL DEFAULT 0,
    fs_game decimal(18,4) NOT NULL DEFAULT 0,
    fs_fish decimal(18,4) NOT NULL DEFAULT 0,
    fs_sport decimal(18,4) NOT NULL DEFAULT 0,
    fs_chess decimal(18,4) NOT NULL DEFAULT 0,
    fs_lottery decimal(18,4) NOT NULL DEFAULT 0,
    fs_sixlottery decimal(18,4) NOT NULL DEFAULT 0,
    fs_type int NOT NULL,
    username nvarchar(50) NOT NULL,
    is_open bit NOT NULL DEFAULT 1
)
GO
CREATE TABLE getapidata (
    Id int IDENTITY(1,1) PRIMARY KEY,
    BillNo nvarchar(100) NULL,
    PlayerName nvarchar(50) NULL,
    NetAmount decimal(18,4) NOT NULL DEFAULT 0,
    BetTime datetime NOT NULL,
    GameType nvarchar(50) NULL,
    BetAmount decimal(18,4) NOT NULL DEFAULT 0,
    ValidBetAmount decimal(18,4) NOT NULL DEFAULT 0,
    PlatformType nvarchar(50) NULL,
    UserName nvarchar(50) NOT NULL,
    ReFlag bit NOT NULL DEFAULT 0,
    Game smallint NOT NULL,
    ReGameType smallint NOT NULL DEFAULT 0,
    BetContent nvarchar(max) NULL
)
GO
CREATE TABLE agenturl (
    id int IDENTITY(1,1) PRIMARY KEY,
    agentid int NOT NULL,
    url nvarchar(200) NOT NULL
)
GO
CREATE TABLE log (
    id int IDENTITY(1,1) PRIMARY KEY,
    logcontent nvarchar(max) NULL,
    updatetime datetime NOT NULL DEFAULT getdate(),
    types smallint NOT NULL
)
GO
CREATE TABLE systemseting (
    id int IDENTITY(1,1) PRIMARY KEY,
    web_url nvarchar(200) NULL
)
GO
CREATE TABLE defaulturl (
    id int IDENTITY(1,1) PRIMARY KEY,
    phoneurl nvarchar(200) NULL,
    ifdefault bit NOT NULL DEFAULT 0
)
GO
-- One row per member with bets whose BetTime is in [@start, @end]: that member only when
-- @username is given, the members under @agentid when that is given, otherwise every member.
CREATE PROCEDURE ptviewsum @start nvarchar(50), @end nvarchar(50), @username nvarchar(50), @agentid int
AS
BEGIN
    SELECT u.username, u.myname, COUNT(g.Id) AS betcount,
        isnull(sum(case when g.Game = 1 then g.BetAmount end), 0) AS zrbetsum,
        isnull(sum(case when g.Game = 6 then g.BetAmount end), 0) AS cpbetsum,
        isnull(sum(case when g.Game = 2 then g.BetAmount end), 0) AS dzbetsum,
        isnull(sum(case when g.Game = 4 then g.BetAmount end), 0) AS tybetsum,
        isnull(sum(case when g.Game = 5 then g.BetAmount end), 0) AS qpbetsum,
        isnull(sum(case when g.Game = 3 then g.BetAmount end), 0) AS bybetsum,
        isnull(sum(case when g.Game = 7 then g.BetAmount end), 0) AS lhcbetsum,
        isnull(sum(case when g.Game = 1 then g.NetAmount end), 0) AS zrwinsum,
        isnull(sum(case when g.Game = 6 then g.NetAmount end), 0) AS cpwinsum,
        isnull(sum(case when g.Game = 2 then g.NetAmount end), 0) AS dzwinsum,
        isnull(sum(case when g.Game = 4 then g.NetAmount end), 0) AS tywinsum,
        isnull(sum(case when g.Game = 5 then g.NetAmount end), 0) AS qpwinsum,
        isnull(sum(case when g.Game = 3 then g.NetAmount end), 0) AS bywinsum,
        isnull(sum(case when g.Game = 7 then g.NetAmount end), 0) AS lhcwinsum,
        isnull(sum(case when g.Game = 1 then g.ValidBetAmount end), 0) AS zrvalisum,
        isnull(sum(case when g.Game = 6 then g.ValidBetAmount end), 0) AS cpvalisum,
        isnull(sum(case when g.Game = 2 then g.ValidBetAmount end), 0) AS dzvalisum,
        isnull(sum(case when g.Game = 4 then g.ValidBetAmount end), 0) AS tyvalisum,
        isnull(sum(case when g.Game = 5 then g.ValidBetAmount end), 0) AS qpvalisum,
        isnull(sum(case when g.Game = 3 then g.ValidBetAmount end), 0) AS byvalisum,
        isnull(sum(case when g.Game = 7 then g.ValidBetAmount end), 0) AS lhcvalisum,
        u.ptgradeid
    FROM getapidata g INNER JOIN usertable u ON u.username = g.UserName
    WHERE g.BetTime >= @start AND g.BetTime <= @end
        AND (@username IS NULL OR u.username = @username)
        AND (@agentid IS NULL OR u.agentid = @agentid OR u.agentset LIKE '%,' + convert(nvarchar(50), @agentid) + ',%')
    GROUP BY u.username, u.myname, u.ptgradeid
END
GO
CREATE PROCEDURE ptviewproc1 @start nvarchar(50), @end nvarchar(50), @username nvarchar(50)
AS
BEGIN
    EXEC ptviewsum @start, @end, @username, NULL
END
GO
CREATE PROCEDURE ptviewproc2 @start nvarchar(50), @end nvarchar(50)
AS
BEGIN
    EXEC ptviewsum @start, @end, NULL, NULL
END
GO
CREATE PROCEDURE ptviewproc3 @start nvarchar(50), @end nvarchar(50), @agentid int
AS
BEGIN
    EXEC ptviewsum @start, @end, NULL, @agentid
END
GO
-- Makes a member an agent.
CREATE PROCEDURE update_add_agent @username nvarchar(50)
AS
BEGIN
    UPDATE usertable SET is_agent = 1 WHERE username = @username
END
GO
