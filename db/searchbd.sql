-- Hash-to-name database of Obdeza.Remoting.Hello (its connSearchBD); bdzyAddress holds |hash| entries.
CREATE TABLE bdzy (moviename varchar(200), realname varchar(200), bdzyAddress text);
