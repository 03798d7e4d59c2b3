CREATE TABLE [dbo].[MovimentSuggested] (
    [idMovimentSuggested] uniqueidentifier NOT NULL,
    [idException] uniqueidentifier NULL,
    CONSTRAINT [PK_MovimentSuggested] PRIMARY KEY ([idMovimentSuggested])
);
