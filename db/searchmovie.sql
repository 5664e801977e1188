-- Search database of Obdeza.Remoting.Hello (its connSearchMovie).
CREATE TABLE moviename (MovieName varchar(200), MovieId varchar(50), KEY (MovieName));
CREATE TABLE movieinfo (
  ID varchar(50) PRIMARY KEY, MovieName varchar(200), MovieOtherName varchar(200), MovieClassID int, MovieAreaID int,
  MovieDirector varchar(200), MoviePlayer varchar(400), MovieAge int, MovieRecommendLevel int, albumIDs varchar(500) DEFAULT '');
CREATE TABLE download (
  id int AUTO_INCREMENT PRIMARY KEY, movieid varchar(50), realname varchar(200), portnumd varchar(50) DEFAULT '',
  virtualdird varchar(200) DEFAULT '', sha1d varchar(100) DEFAULT '', typed varchar(50) DEFAULT '', portnumw varchar(50) DEFAULT '',
  virtualdirw varchar(200) DEFAULT '', sha1w varchar(100) DEFAULT '', typew varchar(50) DEFAULT '');
CREATE TABLE album (albumID varchar(50) PRIMARY KEY, albumName varchar(200), albumPic varchar(500));
CREATE TABLE movieclass (movieclassid int PRIMARY KEY, movieclassname varchar(100));
CREATE TABLE moviearea (movieareaid int PRIMARY KEY, movieareaname varchar(100));
