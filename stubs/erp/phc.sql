-- Stand-in for the PHC ERP's SQL Server database (and its "cantina" database), which cannot be had
-- here: the tables and procedures the PHC reader uses, with a few sample rows. Load it into the
-- SQL Server stand-in with --init phc=stubs/erp/phc.sql; tables already there are kept.
IF OBJECT_ID('pe') IS NULL
BEGIN
    CREATE TABLE pe (pestamp varchar(25) PRIMARY KEY, nome varchar(60), no numeric(10, 0), morada varchar(55), nasc datetime,
        dataadm datetime, sexo varchar(10), ncont varchar(20), sscodigo varchar(20), codpost varchar(45), status int);
    CREATE TABLE pe2 (pe2stamp varchar(25) PRIMARY KEY, bino varchar(20), tele varchar(20), email varchar(100), tlmvl varchar(20));
    INSERT INTO pe VALUES ('PE1', 'Ana Maria Costa', 101, 'Rua A 1', '1985-02-03', '2015-06-01', 'Feminino', '201000001', '11000000001', '1000-001 Lisboa', 1);
    INSERT INTO pe VALUES ('PE2', 'Bruno Dias', 102, 'Rua B 2', '1990-07-08', '2020-01-15', 'Masculino', '201000002', '0', '4000-002', 1);
    INSERT INTO pe VALUES ('PE3', 'Carla Inativa', 103, '', '1970-01-01', '2001-01-01', 'F', '', '', '', 0);
    INSERT INTO pe VALUES ('PE4', 'Sem Ficha', 104, '', NULL, NULL, '', '', '', '', 1);
    INSERT INTO pe VALUES ('PE5', 'Sem Numero', 0, '', NULL, NULL, '', '', '', '', 1);
    INSERT INTO pe2 VALUES ('PE1', '12345678', '210000001', 'ana@example.com', '910000001');
    INSERT INTO pe2 VALUES ('PE2', '23456789', '', 'bruno@example.com', '910000002');
    INSERT INTO pe2 VALUES ('PE3', '', '', '', '');
    INSERT INTO pe2 VALUES ('PE5', '', '', '', '');
END
IF OBJECT_ID('HSHE') IS NULL
    CREATE TABLE HSHE (hshestamp varchar(25) PRIMARY KEY, codigo varchar(20), descricao varchar(60), factor numeric(6, 2),
        cm numeric(6, 0), cmdesc varchar(60), usrinis varchar(30), ousrinis varchar(30));
IF OBJECT_ID('TY') IS NULL
    CREATE TABLE TY (tystamp varchar(25) PRIMARY KEY, codigo varchar(20), descricao varchar(60), usrinis varchar(30), ousrinis varchar(30));
-- HS holds overtime (ntipo 1), absences (ntipo 2) and meal allowances (ntipo 3).
IF OBJECT_ID('HS') IS NULL
    CREATE TABLE HS (hsstamp varchar(40) PRIMARY KEY, nome varchar(60), data datetime, ntipo1 varchar(30), no numeric(10, 0), ntipo int,
        hshecod varchar(20), tipohora varchar(60), horas numeric(10, 2), obs varchar(60), factor numeric(6, 2), usrinis varchar(30), ousrinis varchar(30),
        desconta bit, just bit, refe bit, fdia int, ocorrencia int, tyfalta varchar(20), tydescricao varchar(60), nfmes int, fmes int, fano int,
        anabsen bit, horasfalta varchar(10), cr varchar(10), rem varchar(60), rqtt int, ervu numeric(10, 2), ere numeric(10, 2), hs3tipo varchar(10));
IF OBJECT_ID('FP') IS NULL
    CREATE TABLE FP (fpstamp varchar(25) PRIMARY KEY, no numeric(10, 0), datai datetime, dataf datetime, ano int, dias int, pmes int, pano int,
        fechado bit, obs varchar(60), usrinis varchar(30), ousrinis varchar(30));
IF OBJECT_ID('obras') IS NULL
BEGIN
    CREATE TABLE obras (fref varchar(20) PRIMARY KEY, nmfref varchar(60), u_nos varchar(20), u_nome varchar(60), u_no varchar(20), u_desc varchar(100), inactivo varchar(1));
    INSERT INTO obras VALUES ('OB1', 'Obra Norte', 'T100', 'Produção', 'CC1', 'Linha 1', '0');
    INSERT INTO obras VALUES ('OB2', 'Obra Sul', '0', 'Produção', 'CC1', 'Linha 2', '0');
    INSERT INTO obras VALUES ('OB3', 'Obra Fechada', 'T300', 'Manutenção', 'CC2', '', '1');
END
IF OBJECT_ID('artigos') IS NULL
BEGIN
    CREATE TABLE artigos (ref varchar(20) PRIMARY KEY, design varchar(60), familia varchar(20));
    INSERT INTO artigos VALUES ('M1', 'Torno', 'OTIPOOPMAQ');
    INSERT INTO artigos VALUES ('S1', 'Montagem', 'OTIPOTAREFA');
    INSERT INTO artigos VALUES ('X1', 'Parafuso', 'FERRAGENS');
END
GO
IF NOT EXISTS (SELECT 1 FROM sys.databases WHERE name = 'cantina') CREATE DATABASE cantina
GO
USE cantina
IF OBJECT_ID('cmarcacoes') IS NULL
BEGIN
    CREATE TABLE cmarcacoes (empresa varchar(60), nome varchar(60), no varchar(20), dstatus varchar(30), tipo varchar(30),
        ementa varchar(100), ecomplemento1 varchar(100), ecomplemento2 varchar(100), rdata datetime, marcada varchar(1));
    CREATE TABLE ementas (data datetime, u_ementa varchar(100));
    CREATE TABLE utentes (no varchar(20), nome varchar(60), empresa varchar(60), tipo varchar(30), dstatus varchar(30));
    INSERT INTO ementas VALUES ('2030-03-04', 'Bacalhau à Brás');
    INSERT INTO ementas VALUES ('2030-03-04', 'Sopa de legumes');
    INSERT INTO ementas VALUES ('2030-03-05', '');
    INSERT INTO utentes VALUES ('201', 'Diana Cantina', 'Empresa', 'Funcionário', 'Activo');
    INSERT INTO utentes VALUES ('202', 'Eduardo Saiu', 'Empresa', 'Funcionário', 'Inactivo');
    INSERT INTO utentes VALUES ('X', 'Visitante', 'Externo', 'Visita', 'Activo');
END
GO
-- The day's dishes; an empty date gives every day.
CREATE OR ALTER PROCEDURE sp_cantina_ementas @data varchar(10) AS
SELECT data, u_ementa FROM ementas WHERE @data = '' OR data = @data ORDER BY data
GO
-- The canteen's users; 0 and '' give them all.
CREATE OR ALTER PROCEDURE sp_cantina_utentes2 @no int, @nome varchar(60) AS
SELECT no, nome, empresa, tipo, dstatus FROM utentes WHERE (@no = 0 OR no = @no) AND (@nome = '' OR nome LIKE '%' + @nome + '%') ORDER BY no
GO
