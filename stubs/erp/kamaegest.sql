-- Stand-in for the KamaeGest ERP's SQL Server database, which cannot be had here: the tables the
-- KamaeGest reader uses, with a few sample rows. Load it into the SQL Server stand-in with
-- --init kamaegest=stubs/erp/kamaegest.sql; tables already there are kept.
IF OBJECT_ID('departamentos') IS NULL
BEGIN
    CREATE TABLE departamentos (DepartamentoID int PRIMARY KEY, Departamento nvarchar(100));
    INSERT INTO departamentos VALUES (1, N'Armazém');
    INSERT INTO departamentos VALUES (2, N'Expedição');
    INSERT INTO departamentos VALUES (3, N' ');
END
IF OBJECT_ID('Func_Funcionario') IS NULL
BEGIN
    CREATE TABLE Func_Funcionario (FuncionarioID int PRIMARY KEY, Nome nvarchar(100), Sexo nvarchar(20), Morada nvarchar(200),
        CodigoPostal nvarchar(20), DataNascimento datetime, DataRegisto datetime, BINumero nvarchar(20), NC nvarchar(20), NSegSocial nvarchar(20),
        TelefoneCasa nvarchar(20), Telemovel nvarchar(20), TelefoneTrabalho nvarchar(20), Email nvarchar(100), Observacoes nvarchar(500), RefInterna nvarchar(20));
    INSERT INTO Func_Funcionario VALUES (301, N'Filipa Gomes Rocha', N'Feminino', N'Rua K 1', N'3000-001 Coimbra', '1988-04-05', '2019-09-01',
        N'34567890', N'202000001', N'12000000001', N'', N'920000001', N'230000001', N'filipa@example.com', N'', N'K301');
    INSERT INTO Func_Funcionario VALUES (302, N'Gil', N'Masculino', N'', N'', NULL, NULL, N'', N'', N'', N'', N'', N'', N'', N'', N'');
    INSERT INTO Func_Funcionario VALUES (0, N'Sem Número', N'', N'', N'', NULL, NULL, N'', N'', N'', N'', N'', N'', N'', N'', N'');
END
IF OBJECT_ID('KamaeWorkResume') IS NULL
    CREATE TABLE KamaeWorkResume (idWorkResume nvarchar(36) PRIMARY KEY, idEmployee nvarchar(36), FuncionarioID int, [day] int, [month] int, [year] int,
        isOnVacancies bit, isOnAbsences bit, isento bit, minWorkHours datetime, efectiveWorkHours datetime, extraHours datetime,
        late bit, fault bit, [date] datetime, lateTime datetime);
