-- The audit types (AppIdentifiers.idSystemAuditTypeAction, idSystemAuditTypeCreate), the task
-- profile of imported tasks (idTaskManagementProfileTask) and the default work information
-- (idWorkInformationDefault).
INSERT INTO [dbo].[SystemAuditType] ([idSystemAuditType], [name]) VALUES
    ('a1d00000-0000-0000-0000-000000000073', N'Ação'),
    ('a1d00000-0000-0000-0000-000000000074', N'Criação');
INSERT INTO [dbo].[TaskManagementProfile] ([idTaskManagementProfile], [name]) VALUES ('a1d00000-0000-0000-0000-000000000075', N'Tarefa');
INSERT INTO [dbo].[WorkInformation] ([idWorkInformation], [name]) VALUES ('a1d00000-0000-0000-0000-000000000099', N'Normal');
