-- Search database of Obdeza.Remoting.Hello (its connSearchMovie).
CREATE TABLE moviename LIKE moviedb.moviename;
CREATE TABLE movieinfo LIKE moviedb.movieinfo;
CREATE TABLE download (
  id int AUTO_INCREMENT PRIMARY KEY, movieid varchar(50), realname varchar(200), portnumd varchar(50) DEFAULT '',
  virtualdird varchar(200) DEFAULT '', sha1d varchar(100) DEFAULT '', typed varchar(50) DEFAULT '', portnumw varchar(50) DEFAULT '',
  virtualdirw varchar(200) DEFAULT '', sha1w varchar(100) DEFAULT '', typew varchar(50) DEFAULT '');
CREATE TABLE album LIKE moviedbd.album;
CREATE TABLE movieclass (movieclassid int PRIMARY KEY, movieclassname varchar(100));
CREATE TABLE moviearea (movieareaid int PRIMARY KEY, movieareaname varchar(100));
