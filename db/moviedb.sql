-- Central account and movie library of Obdeza.Remoting.Hello (its connectionString), from the SQL in 023.
CREATE TABLE user (
  UserId int AUTO_INCREMENT PRIMARY KEY, Name varchar(100), Password varchar(100), IP varchar(50), MAC varchar(200),
  TEL varchar(100), Address varchar(200), RegisterTime datetime, NetBarName varchar(100), keepMan varchar(100),
  Province varchar(50), City varchar(50), CPUInfo varchar(200), OrderTime varchar(20), IpInfo varchar(200),
  versionID int DEFAULT 0, AlowDays int DEFAULT 0, LeftDays int DEFAULT 0, downloadnumbt double DEFAULT 0,
  downloadallnumbt double DEFAULT 0, agencybt double DEFAULT 0, agency int DEFAULT 0, ClearTime varchar(50),
  view int DEFAULT 0, viewnew int DEFAULT 0, ReSetDown int DEFAULT 0, NetIP varchar(50), IsConsign varchar(10) DEFAULT '0',
  IsDeleteed int DEFAULT 0, xiugai varchar(10) DEFAULT '', recordchanges text, loginedtime datetime, hdd text,
  version varchar(50), DetectService varchar(50), DetectUp varchar(50), UpdateS varchar(50), PlayType varchar(50),
  candelmovie tinyint(1) DEFAULT 0, AssistDownloadNum int DEFAULT 0, MovieNum int DEFAULT 0,
  DriverNotExisted tinyint(1) DEFAULT 0, ADComputerNum int DEFAULT 0, AllComputerNum int DEFAULT 0,
  missNum int DEFAULT 0, IsMapping varchar(10) DEFAULT '0');
CREATE TABLE monthhit (name varchar(100) PRIMARY KEY, monthhitday1 int, monthhit1 int);
CREATE TABLE version (versionid int PRIMARY KEY, versionName varchar(100));
CREATE TABLE note (Msg text, Time datetime, wb_address varchar(200), wb_tel varchar(100));
CREATE TABLE timetask (StartTime varchar(50), EndTime varchar(50), UserIp varchar(50), UserMac varchar(50));
CREATE TABLE movieinfo (
  Id varchar(50) PRIMARY KEY, MovieName varchar(200), MovieOtherName varchar(200), MovieClassID int, MovieAreaID int,
  MovieLanguageID int, MovieRecommendLevel int DEFAULT 0, MovieDirector varchar(200), MoviePlayer varchar(400),
  MovieDefinition varchar(50), MovieBrief text, MovieSize int, MovieJoinTime datetime, UploadUserID varchar(50),
  IsAudited tinyint(1) DEFAULT 0, IsLock tinyint(1) DEFAULT 0, MoviePlacard varchar(500), MovieAge int, IsEdit tinyint(1) DEFAULT 0,
  downcount int DEFAULT 0, MovieClassID1 int, IsChecked tinyint(1) DEFAULT 0, tags varchar(500) DEFAULT '', TagsTime datetime,
  IsDelete int DEFAULT 0, iscompleted int DEFAULT 0, albumIDs varchar(500) DEFAULT '', Torrent longblob, MovieSN int DEFAULT 0,
  FromClient tinyint(1) DEFAULT 0);
CREATE TABLE moviename (MovieNameSN int AUTO_INCREMENT PRIMARY KEY, MovieName varchar(200), MovieId varchar(50), KEY (MovieName));
CREATE TABLE customermovie (MovieName varchar(200), changeName text, Name varchar(100), JoinTime datetime);
CREATE TABLE movie (
  MovieID varchar(50) PRIMARY KEY, MovieName varchar(200), MovieOtherName varchar(200), MovieClassID int, MovieAreaID int,
  MovieLanguageID int, MovieRecommendLevel int, MovieDirector varchar(200), MoviePlayer varchar(400), MovieDefinition varchar(50),
  MovieBrief text, MovieSize int, MovieJoinTime datetime, MoviePlacard varchar(500), Torrent longblob, MovieSN int,
  FromClient tinyint(1), FilePath varchar(200), MovieAge int, ServerId int);
CREATE TABLE childmoive (PartNumber int, SavePath varchar(200), MovieID varchar(200));
-- CDays: one day less on the account's LeftDays (read back by CheckUserDays).
CREATE PROCEDURE dda(IN pUserId varchar(100)) UPDATE user SET LeftDays = LeftDays - 1 WHERE Name = pUserId;
-- UpdateMovieCT: the movie's completed state, in the two libraries GetMovieIsCompletedd/w read (movieinfo.iscompleted).
DELIMITER //
CREATE PROCEDURE UpdateMovieCT(IN pState int, IN pMovieID varchar(50))
BEGIN
  UPDATE moviedbd.movieinfo SET iscompleted = pState WHERE Id = pMovieID;
  UPDATE moviedbw.movieinfo SET iscompleted = pState WHERE Id = pMovieID;
END //
DELIMITER ;
