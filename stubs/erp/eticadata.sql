-- Stand-in for the Eticadata ERP's SQL Server database, which cannot be had here: the two tables
-- the Eticadata writer uses. Load it into the SQL Server stand-in with
-- --init eticadata=stubs/erp/eticadata.sql; tables already there are kept.
IF OBJECT_ID('Proc_Grh_Ferias') IS NULL
    CREATE TABLE Proc_Grh_Ferias (intCodigoFunc int, strCodExercicio nvarchar(20), dtmDataInicio datetime, dtmDataFim datetime, intNumDias int,
        strProcMapa nvarchar(1), fltHoras float, bitMaxPeriodo bit, intNumLinha int, intmesproc int);
IF OBJECT_ID('Proc_Grh_AbonosDescontosFaltas') IS NULL
    CREATE TABLE Proc_Grh_AbonosDescontosFaltas (intCodFuncionario int, strCodExercicio nvarchar(20), strTabela nvarchar(2), dtmData datetime,
        dtmDataFim datetime, fltValor float, intNumLinha int, strCodAbonoDescFalta nvarchar(20), bitCessacao bit, intFaltasSubAlim int, intincide int);
