-- The list of companies.
CREATE VIEW "EmpresesVista" AS
SELECT "Id_Empresa", "NomEmpresa", "Alias", "DataCreacio" FROM "Empreses";
