-- Download task queues of Obdeza.Remoting.Hello: taskd (its connectionStringtaskd) and taskw (connectionStringtaskw).
CREATE TABLE newdownloadtask (
  MovieID varchar(50), MovieName varchar(200), MovieClassID int, Torrent longblob, FileUrl varchar(500), TaskJoinTime datetime,
  FileID varchar(50), RealName varchar(200), FileType varchar(50), MovieLevel varchar(10), MovieUrl varchar(500), MovieAge int,
  MoviePlayer varchar(400), MovieAreaID int, portnum varchar(50), virtualdir varchar(200), sha1 varchar(100), type varchar(50),
  D int DEFAULT 0, W int DEFAULT 0, UpD int DEFAULT 0, UpW int DEFAULT 0);
CREATE TABLE phonedownloadtask LIKE newdownloadtask;
