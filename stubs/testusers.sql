-- Stands in for testusers.accdb: the users table and its test users.
drop table if exists users;
create table users (username text, password text, groups text, mail text);
insert into users values
    ('alice', 'secret', 'admins,staff', 'alice@example.com'),
    ('bob', null, 'staff', 'bob@example.com');
