-- Hash-to-name database of Obdeza.Remoting.Hello (its connSearchQvod).
CREATE TABLE qvoddownload (moviename varchar(200), realname varchar(200), hash varchar(100), KEY (hash));
CREATE TABLE qvoddownloadold LIKE qvoddownload;
