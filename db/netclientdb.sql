CREATE TABLE information (versionID int);
