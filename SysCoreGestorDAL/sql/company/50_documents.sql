-- Read-only lists of the documents: header joined to its document row.

CREATE VIEW "PressupostosVendaVista" AS
SELECT d."Id_Document", d."TipusDocument", d."Id_Numeracio", d."NumeroDocument", d."DataDocument",
       p."Id_PressupostVenda", p."Id_Client", p."Id_Tarifa", p."Id_TipusIva", p."Id_FormaPagament",
       p."Id_Comercial1", p."Id_Comercial2", d."Id_Projecte", d."Import", d."ImportBase", d."ImportBaseModificat",
       d."ImportIVA" AS "ImportIva", d."ImportRetencio", p."Referencia", d."Id_UsuariBloqueig",
       p."DataAcceptacio", p."DataCancelacio", p."DataEntrega", p."Tancat", p."Urgent"
FROM "PressupostosVenda" p JOIN "Documents" d ON d."Id_Document" = p."Id_Document";

CREATE VIEW "AlbaransVendaVista" AS
SELECT d."Id_Document", d."TipusDocument", d."Id_Numeracio", d."NumeroDocument", d."DataDocument",
       a."Id_AlbaranVenda", a."Id_Client", a."Id_Tarifa", a."Id_TipusIva", a."Id_FormaPagament",
       a."Id_Comercial1", a."Id_Comercial2", d."Id_Projecte", d."Import", d."ImportBase", d."ImportBaseModificat",
       d."ImportIVA" AS "ImportIva", d."ImportRetencio", a."Referencia", d."Id_UsuariBloqueig",
       a."DataEntrega", a."Urgent"
FROM "AlbaransVenda" a JOIN "Documents" d ON d."Id_Document" = a."Id_Document";

CREATE VIEW "FacturesVendaVista" AS
SELECT d."Id_Document", d."TipusDocument", d."Id_Numeracio", d."NumeroDocument", d."DataDocument",
       f."Id_FacturaVenda", f."Id_Client", f."Id_Tarifa", f."Id_TipusIva", f."Id_FormaPagament",
       f."Id_Comercial1", f."Id_Comercial2", d."Id_Projecte", d."Import", d."ImportBase", d."ImportBaseModificat",
       d."ImportIVA" AS "ImportIva", d."ImportRetencio", f."Referencia", d."Id_UsuariBloqueig",
       f."EstatFactura"
FROM "FacturesVenda" f JOIN "Documents" d ON d."Id_Document" = f."Id_Document";

CREATE VIEW "LlistaFactures" AS
SELECT d."Id_Document", d."Id_Numeracio", d."NumeroDocument", f."Id_Client", NULL::bigint AS "Id_Entitat", f."EstatFactura" AS "EstadoFactura"
FROM "FacturesVenda" f JOIN "Documents" d ON d."Id_Document" = f."Id_Document"
UNION ALL
SELECT d."Id_Document", d."Id_Numeracio", d."NumeroDocument", NULL::bigint, c."Id_Entitat", c."EstatFactura"
FROM "FacturesCompra" c JOIN "Documents" d ON d."Id_Document" = c."Id_Document";

CREATE VIEW "RebutsVista" AS
SELECT r."Id_Rebut", r."Id_Document", f."Id_Client", d."NumeroDocument", r."CodiRebut", r."DataGenerat", r."DataVenciment",
       r."DataPagat", r."EstatRebut", r."Import", r."Id_BancEntitat",
       r."Import" - COALESCE((SELECT sum(p."Import") FROM "RebutsPagaments" p WHERE p."Id_Rebut" = r."Id_Rebut"), 0) AS "ImportPendent"
FROM "Rebuts" r JOIN "Documents" d ON d."Id_Document" = r."Id_Document"
LEFT JOIN "FacturesVenda" f ON f."Id_Document" = r."Id_Document";

CREATE VIEW "AlbaransCompraVista" AS
SELECT d."Id_Document", d."Id_Numeracio", d."NumeroDocument", c."Id_Proveidor", c."Id_Entitat", d."Import"
FROM "AlbaransCompra" c JOIN "Documents" d ON d."Id_Document" = c."Id_Document";

CREATE VIEW "ComandesCompraVista" AS
SELECT d."Id_Document", d."Id_Numeracio", d."NumeroDocument", c."Id_Proveidor", c."Id_Entitat", d."Import"
FROM "ComandesCompra" c JOIN "Documents" d ON d."Id_Document" = c."Id_Document";

CREATE VIEW "FacturesCompraVista" AS
SELECT d."Id_Document", d."Id_Numeracio", d."NumeroDocument", c."Id_Proveidor", c."Id_Entitat", d."Import"
FROM "FacturesCompra" c JOIN "Documents" d ON d."Id_Document" = c."Id_Document";
