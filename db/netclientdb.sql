-- netclientdb: the database the web site and the FastMovieItem client share, written from the SQL in the code.
-- admins, users, userLevels and ipArea are not here: the admin site's bootstrap (001 mysqlRun.cs) creates them.

-- Site settings, one row (ID 1).
CREATE TABLE information (
  ID int NOT NULL PRIMARY KEY,
  Name varchar(100) DEFAULT '',
  versionID int DEFAULT 3,
  Template int DEFAULT 5,
  isUp BOOLEAN DEFAULT false,
  MemberFunction BOOLEAN DEFAULT false,
  LimitIP BOOLEAN DEFAULT false,
  AD text,
  abort text,
  homepage int DEFAULT 0,
  Port int DEFAULT 80,
  PlayType int DEFAULT 0,
  clientip varchar(40) DEFAULT ''
);
INSERT INTO information (ID, Name, versionID, Template, AD, abort) VALUES (1, '', 3, 5, '', '');

CREATE TABLE movieclass (
  MovieClassID int NOT NULL PRIMARY KEY,
  MovieClassName varchar(50),
  IsAutoAudit int DEFAULT 0,
  ClassPath varchar(500) DEFAULT '',
  ServerID int DEFAULT 10
);
INSERT INTO movieclass (MovieClassID, MovieClassName) VALUES
  (0, '全部'), (1, '动作片'), (2, '爱情片'), (3, '喜剧片'), (4, '科幻片'), (5, '恐怖片'), (6, '战争片'), (7, '剧情片'),
  (8, '纪录片'), (9, '微电影'), (10, '动漫'), (11, '电视剧'), (12, '音乐'), (13, '综艺'), (14, '其他');

CREATE TABLE moviearea (
  MovieAreaID int NOT NULL PRIMARY KEY,
  MovieAreaName varchar(50)
);
INSERT INTO moviearea VALUES
  (1, '内地'), (2, '香港'), (3, '台湾'), (4, '美国'), (5, '韩国'), (6, '日本'), (7, '英国'),
  (8, '泰国'), (9, '法国'), (10, '德国'), (11, '印度'), (12, '新加坡'), (13, '马来西亚'), (14, '其他');

CREATE TABLE movielanguage (
  MovieLanguageID int NOT NULL PRIMARY KEY,
  MovieLanguage varchar(50)
);
INSERT INTO movielanguage VALUES
  (1, '国语'), (2, '粤语'), (3, '英语'), (4, '日语'), (5, '韩语'), (6, '法语'), (7, '德语'), (8, '泰语'),
  (9, '印度语'), (10, '西班牙语'), (11, '闽南语'), (12, '其他');

CREATE TABLE movie (
  MovieID varchar(36) NOT NULL PRIMARY KEY,
  id varchar(36),
  MovieName varchar(200),
  MovieOtherName varchar(200),
  MovieClassID int DEFAULT 0,
  MovieClassID1 int DEFAULT 0,
  MovieAreaID int DEFAULT 0,
  MovieLanguageID int DEFAULT 0,
  MovieRecommendLevel int DEFAULT 0,
  MovieDirector varchar(200),
  MoviePlayer varchar(500),
  MovieDefinition varchar(20),
  MovieBrief text,
  MovieSize varchar(50),
  MovieJoinTime datetime,
  MoviePlacard varchar(500),
  MovieAge int DEFAULT 0,
  MovieSN varchar(50),
  Recommended BOOLEAN DEFAULT false,
  RecommendTime datetime,
  ClassicFilms BOOLEAN DEFAULT false,
  FromClient BOOLEAN DEFAULT false,
  IsFile BOOLEAN DEFAULT false,
  FilePath varchar(500),
  Torrent longblob,
  Tags varchar(500),
  TagsTime datetime,
  IsUpdateTags BOOLEAN DEFAULT false,
  AlbumIDs text,
  HitCount int DEFAULT 0,
  MonthHit int DEFAULT 0,
  DownCount int DEFAULT 0,
  IsDelete int DEFAULT 0,
  isAll BOOLEAN DEFAULT false,
  userLevelID int DEFAULT 0,
  ServerID int DEFAULT 0,
  UploadUserID varchar(36),
  state int DEFAULT 0,
  TaskJoinTime datetime
);
CREATE TABLE movie_m LIKE movie;

CREATE TABLE childmovie (
  ChildMovieID int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MovieID varchar(36),
  PartNumber varchar(80) NOT NULL DEFAULT 0,
  SavePath varchar(500),
  FileID varchar(50),
  randomNumber varchar(50),
  KEY (MovieID)
);
CREATE TABLE childmovie_m LIKE childmovie;

CREATE TABLE album (
  albumID varchar(36) NOT NULL PRIMARY KEY,
  albumName varchar(200),
  albumPic varchar(500),
  albumIntroduced text,
  albumClass varchar(50),
  albumClass1 varchar(50),
  albumClass2 varchar(50),
  albumClass_order int DEFAULT 0,
  letters varchar(50),
  movieCount int DEFAULT 0,
  hitCount int DEFAULT 0,
  updateTime datetime,
  localUpdateTime datetime
);
CREATE TABLE album_m LIKE album;

-- The client's download tasks (State 4 = finished).
CREATE TABLE downloadnew (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MovieID varchar(36),
  MovieName varchar(200),
  RealName varchar(80),
  State int DEFAULT 0,
  IfPause varchar(10) DEFAULT '',
  mh int DEFAULT 0,
  MovieUrl varchar(500) DEFAULT '',
  Torrent longblob,
  MovieFromUrl text,
  TaskJoinTime datetime,
  FinishTime datetime,
  MovieSize varchar(50),
  MovieRate varchar(20),
  MovieClassID int DEFAULT 0,
  MovieAreaID int DEFAULT 0,
  MovieAge int DEFAULT 0,
  MoviePlayer varchar(500),
  MovieLevel varchar(2),
  FileID varchar(50),
  FileType varchar(20),
  IsDelete BOOLEAN DEFAULT false,
  KEY (MovieID),
  KEY (FileID)
);
CREATE TABLE downloadnew_m LIKE downloadnew;

CREATE TABLE downloadext (
  MovieID varchar(36) NOT NULL PRIMARY KEY,
  MovieLevel varchar(2),
  NotDownload int DEFAULT 0
);

CREATE TABLE downloadrule (
  ID int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  RuleID int DEFAULT 0,
  MovieClassID varchar(200),
  MovieAreaID varchar(200),
  MovieAgeB varchar(10),
  MovieAgeE varchar(10),
  MoviePlayer varchar(200),
  MovieLevel varchar(2),
  IsAdd varchar(10)
);

-- The older download table, and the assistant's, that the template pages still read.
CREATE TABLE download (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MovieID varchar(36),
  MovieName varchar(200),
  RealName varchar(80),
  FinishTime datetime,
  MovieClassID int DEFAULT 0,
  MoviePlayer varchar(500),
  State int DEFAULT 0,
  XLState int DEFAULT 0,
  QvodState int DEFAULT 0,
  IfPause int DEFAULT 0,
  MovieLevel varchar(2),
  FileID varchar(50),
  MovieUrl varchar(500)
);

CREATE TABLE assistdownload (
  MovieID varchar(36) NOT NULL PRIMARY KEY,
  MovieName varchar(200),
  MoviePlayer varchar(500),
  QvodState int DEFAULT 0,
  MovieLevel varchar(2)
);

CREATE TABLE import (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  MovieId varchar(36),
  MovieName varchar(200),
  Type varchar(10),
  DirectoryPath varchar(500)
);

CREATE TABLE videoplayurllist (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  movieid varchar(36),
  episode varchar(80),
  videoUrl text,
  videoPlayUrl text,
  videoPlayUrl_ text,
  webSite varchar(100),
  updateTime datetime,
  UNIQUE KEY (movieid, episode)
);

-- Time windows: config '0' hidden-class window, '2' daily restart time.
CREATE TABLE timetask (
  StartTime varchar(20),
  EndTime varchar(20),
  config varchar(10)
);

-- Download hours per weekday (ID 0 = Sunday); read only when config.isAgency is not 1.
CREATE TABLE timetasknew (
  ID int NOT NULL PRIMARY KEY,
  weekday varchar(10),
  time0 BOOLEAN DEFAULT true, time1 BOOLEAN DEFAULT true, time2 BOOLEAN DEFAULT true, time3 BOOLEAN DEFAULT true,
  time4 BOOLEAN DEFAULT true, time5 BOOLEAN DEFAULT true, time6 BOOLEAN DEFAULT true, time7 BOOLEAN DEFAULT true,
  time8 BOOLEAN DEFAULT true, time9 BOOLEAN DEFAULT true, time10 BOOLEAN DEFAULT true, time11 BOOLEAN DEFAULT true,
  time12 BOOLEAN DEFAULT true, time13 BOOLEAN DEFAULT true, time14 BOOLEAN DEFAULT true, time15 BOOLEAN DEFAULT true,
  time16 BOOLEAN DEFAULT true, time17 BOOLEAN DEFAULT true, time18 BOOLEAN DEFAULT true, time19 BOOLEAN DEFAULT true,
  time20 BOOLEAN DEFAULT true, time21 BOOLEAN DEFAULT true, time22 BOOLEAN DEFAULT true, time23 BOOLEAN DEFAULT true
);
INSERT INTO timetasknew (ID, weekday) VALUES
  (0, '星期日'), (1, '星期一'), (2, '星期二'), (3, '星期三'), (4, '星期四'), (5, '星期五'), (6, '星期六');

CREATE TABLE config (
  isAgency int DEFAULT 1
);
INSERT INTO config VALUES (1);

-- The cache server (lanbedexCache pages).
CREATE TABLE adminInfo (
  adminID varchar(20) NOT NULL PRIMARY KEY,
  adminPwd varchar(50),
  adminName varchar(20)
);
-- The cache admin's login (002 default.aspx); its password is changed on xitonggongju.aspx.
INSERT INTO adminInfo VALUES ('admin', 'admin888', 'admin');

CREATE TABLE adminLog (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  adminName varchar(20),
  runIP varchar(40),
  runType int DEFAULT 0,
  runInfo text,
  runTime datetime
);

CREATE TABLE runInfo (
  runTime datetime,
  flow_up bigint DEFAULT 0,
  flow_down bigint DEFAULT 0,
  flow bigint DEFAULT 0,
  flow_web bigint DEFAULT 0,
  flow_video bigint DEFAULT 0,
  KEY (runTime)
);

CREATE TABLE mirrorInfo (
  mirrorTime datetime,
  flow bigint DEFAULT 0,
  flow_web bigint DEFAULT 0,
  flow_video bigint DEFAULT 0
);

CREATE TABLE cachechildmovie (
  cachefileID int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  fileName varchar(255),
  fileSize bigint DEFAULT 0,
  srvhost varchar(100),
  disk varchar(10),
  cacheType int DEFAULT 0,
  cacheTime datetime,
  hitCount int DEFAULT 0,
  SavePath varchar(500)
);

CREATE TABLE cacheSite (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  siteName varchar(100),
  httphost varchar(100),
  isOpenHit int DEFAULT 0,
  isOpenDownLoad int DEFAULT 0,
  cacheTheMiniNum int DEFAULT 0,
  isClean int DEFAULT 0
);

CREATE TABLE cachedownload (
  cacheID int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  userIP varchar(40),
  fileName varchar(255),
  httphost varchar(100),
  disk varchar(10),
  MovieSize bigint DEFAULT 0,
  downLoadSize bigint DEFAULT 0,
  MovieRate varchar(20),
  State int DEFAULT 0,
  FinishTime datetime
);

CREATE TABLE cachelog (
  id int NOT NULL AUTO_INCREMENT PRIMARY KEY,
  cacheID int,
  type int DEFAULT 0,
  logTime datetime
);

CREATE TABLE hitLog (
  fileID int,
  userIP varchar(40),
  hitTime datetime
);

-- Cache cleaning settings, one row.
CREATE TABLE cleanInfo (
  isAuto BOOLEAN DEFAULT false,
  miniNum_restSpace int DEFAULT 10,
  maxNum_deleteSpace int DEFAULT 20,
  daysAgo_cacheTime int DEFAULT 30,
  hitCount_lessthan int DEFAULT 1,
  days_hitTime int DEFAULT 30
);
INSERT INTO cleanInfo () VALUES ();

CREATE TABLE diskInfo (
  diskName char(1) NOT NULL PRIMARY KEY,
  isClean BOOLEAN DEFAULT false
);

CREATE TABLE networkcardinfo (
  cardID varchar(100) NOT NULL PRIMARY KEY,
  type int DEFAULT 0,
  ip varchar(40)
);

-- P_Set_DelRule (the download rules window's delete, with the ID of the rule after the deleted one): the rules
-- from that one on move up one place in RuleID order.
DELIMITER //
CREATE PROCEDURE P_Set_DelRule(IN pID int)
BEGIN
  DECLARE r int;
  SELECT RuleID INTO r FROM downloadrule WHERE ID = pID;
  UPDATE downloadrule SET RuleID = RuleID - 1 WHERE RuleID >= r;
END //
DELIMITER ;

-- P_Set_MovieLevel (the download list's menus and search, view movies): the movie's download level in downloadext,
-- which the waiting list reads (levels above 0, ascending); a flag of '1' puts the movie back into that list (off
-- "never download", its deleted tasks waiting again), as 加入等待下载 asks.
DELIMITER //
CREATE PROCEDURE P_Set_MovieLevel(IN pMovieID varchar(36), IN pLevel int, IN pFlag varchar(1))
BEGIN
  INSERT INTO downloadext(MovieID, MovieLevel, NotDownload) VALUES (pMovieID, pLevel, 0)
  ON DUPLICATE KEY UPDATE MovieLevel = pLevel, NotDownload = IF(pFlag = '1', 0, NotDownload);
  IF pFlag = '1' THEN
    UPDATE downloadnew SET State = '0' WHERE MovieID = pMovieID AND State = '3';
  END IF;
END //
DELIMITER ;
