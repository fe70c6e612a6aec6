-- Lists of clients (with their default, else first, address), suppliers, sales reps and banks, each
-- with its entity's data; a supplier's colour groups with the group's name.
CREATE VIEW "ClientsVista" AS
SELECT c."Id_Client", c."Id_Entitat", c."CodiClient", e."NomFiscal", e."NomComercial", e."DNI", e."Observacions",
       c."DataAlta", d."Domicili", c."Id_FormaPagament", c."Id_Publicitat", c."Id_Llenguatge", c."Id_Tarifa",
       c."Id_TipusIva", c."Retencio", c."TexteDocuments", c."Bloquejat"
FROM "Clients" c
JOIN "Entitat" e ON e."Id_Entitat" = c."Id_Entitat"
LEFT JOIN LATERAL (SELECT x."Domicili" FROM "EntitatDireccio" x WHERE x."Id_Entitat" = c."Id_Entitat"
                   ORDER BY x."PerDefecte" DESC, x."Id_EntitatDireccio" LIMIT 1) d ON true;

CREATE VIEW "ProveidorsVista" AS
SELECT p."Id_Proveidor", p."Id_Entitat", p."CodiProveidor", COALESCE(e."NomComercial", e."NomFiscal") AS "Nom",
       e."NomFiscal", e."NomComercial", e."DNI", e."Observacions", e."WWW" AS "Sitewww", e."DataAlta" AS "DataAltaEntitat",
       p."Id_FormaPagament"
FROM "Proveidors" p
JOIN "Entitat" e ON e."Id_Entitat" = p."Id_Entitat";

CREATE VIEW "ComercialsVista" AS
SELECT m."Id_Comercial", m."Id_Entitat", e."NomFiscal", e."NomComercial", e."DNI", e."Observacions",
       e."DataAlta" AS "DataAltaEntitat"
FROM "Comercials" m
JOIN "Entitat" e ON e."Id_Entitat" = m."Id_Entitat";

CREATE VIEW "BancsVista" AS
SELECT b."Id_Banc", b."Id_Entitat", b."Codi", e."NomFiscal", e."NomComercial", e."DNI", e."DataAlta"
FROM "Bancs" b
JOIN "Entitat" e ON e."Id_Entitat" = b."Id_Entitat";

CREATE VIEW "LlistaProveidorsGrupsColors" AS
SELECT p."Id_ProveidorsGrupsColors", p."Id_Proveidor", p."Id_GrupColors", g."Nom"
FROM "ProveidorsGrupsColors" p
JOIN "GrupColors" g ON g."Id_GrupColors" = p."Id_GrupColors";
