-- Read-only lists of families and articles.
CREATE VIEW "FamiliesVista" AS
    SELECT "Id_Familia", "Id_FamiliaPare", "NomFamilia" FROM "Families";

CREATE VIEW "LlistaFamilies" AS
    SELECT f."Id_Familia", f."NomFamilia", p."NomFamilia" AS "NomFamiliaPare"
    FROM "Families" f LEFT JOIN "Families" p ON p."Id_Familia" = f."Id_FamiliaPare";

CREATE VIEW "LlistaArticles" AS
    SELECT a."Id_Article", a."Referencia", a."Descripcio", a."DescripcioPressupost", f."NomFamilia", a."Id_TipusMaterial", a."Id_TipusCalcul", p."NomPartida"
    FROM "Articles" a LEFT JOIN "Families" f ON f."Id_Familia" = a."Id_Familia" LEFT JOIN "Partidas" p ON p."Id_Partida" = a."Id_Partida";
