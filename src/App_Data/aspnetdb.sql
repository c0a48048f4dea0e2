CREATE TABLE Users (pId TEXT PRIMARY KEY, Username TEXT, ApplicationName TEXT, Email TEXT, Comment TEXT, Password TEXT,
  PasswordQuestion TEXT, PasswordAnswer TEXT, IsApproved INTEGER, LastActivityDate DATETIME, LastLoginDate DATETIME,
  LastPasswordChangedDate DATETIME, CreationDate DATETIME, IsLockedOut INTEGER, LastLockedOutDate DATETIME,
  FailedPasswordAttemptCount INTEGER, FailedPasswordAttemptWindowStart DATETIME, FailedPasswordAnswerAttemptCount INTEGER,
  FailedPasswordAnswerAttemptWindowStart DATETIME);
