-- The root department (AppIdentifiers.idDepartment): employees whose department is unknown are
-- shown under it.
INSERT INTO [dbo].[Department] ([idDepartment], [idFather], [name], [code], [description])
VALUES ('a1d00000-0000-0000-0000-000000000036', NULL, N'Empresa', N'EMP', N'Departamento raiz');
