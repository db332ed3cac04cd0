create table Users (UserID int identity(1,1) primary key, UserName varchar(50) not null, Age int);
create table Orders (OrderID int primary key, UserID int, Title varchar(100), Amount money);
create view UserOrders as select u.UserName, o.Title from Users u join Orders o on o.UserID = u.UserID;
