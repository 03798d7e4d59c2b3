CREATE TABLE [dbo].[VisitorsAssociations] (
    [idVisitorsAssociations] uniqueidentifier NOT NULL,
    [idAssociationVisitor] int NULL,
    [idVisitorMaster] int NULL,
    CONSTRAINT [PK_VisitorsAssociations] PRIMARY KEY ([idVisitorsAssociations])
);
