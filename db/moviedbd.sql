-- Movie library copies of Obdeza.Remoting.Hello: moviedbd (its connectionStringd) and moviedbw (connectionStringw).
-- db.sh creates moviedb first: its tables give the shared ones their form.
CREATE TABLE movieinfo LIKE moviedb.movieinfo;
CREATE TABLE moviename LIKE moviedb.moviename;
CREATE TABLE customermovie LIKE moviedb.customermovie;
CREATE TABLE album (
  albumID varchar(50) PRIMARY KEY, albumName varchar(200), albumIntroduced text, albumPic varchar(500), albumClass varchar(100),
  updateTime datetime, letters varchar(50), albumClass1 varchar(100), albumClass2 varchar(100), albumClass_Order int);
CREATE TABLE videoplayurllist (
  movieid varchar(50), episode varchar(50), videoUrl varchar(500), videoPlayUrl varchar(500), updateTime datetime,
  webSite varchar(100), videoPlayUrl_ varchar(500), tagstime datetime);
CREATE TABLE downloadtaskd1 (
  MovieID varchar(50), MovieName varchar(200), MovieClassID int, Torrent longblob, TaskJoinTime datetime, FileID varchar(50),
  FileUrl varchar(500), RealName varchar(200), FileType varchar(50), MovieLevel varchar(10), MovieAge int,
  MoviePlayer varchar(400), MovieAreaID int, XLUrl varchar(500), QvodHash varchar(100));
CREATE TABLE downloadtaskw1 LIKE downloadtaskd1;
CREATE TABLE assistdownloadtaskd (
  MovieID varchar(50), MovieName varchar(200), MovieClassID int, TaskJoinTime datetime, FileID varchar(50),
  RealName varchar(200), FileType varchar(50), MovieLevel varchar(10), MovieAge int, MoviePlayer varchar(400),
  MovieAreaID int, XLUrl varchar(500), QvodHash varchar(100));
CREATE TABLE assistdownloadtaskw LIKE assistdownloadtaskd;
