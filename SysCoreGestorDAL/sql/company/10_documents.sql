-- Documents: the header common to every document (quote/order, delivery note, invoice), with its numbering,
-- project, totals and the user who holds it locked for editing (Id_UsuariBloqueig, -1 or null: nobody).

CREATE TABLE "Documents" (
    "Id_Document" bigserial PRIMARY KEY,
    "TipusDocument" integer,
    "Id_Numeracio" integer,
    "NumeroDocument" text,
    "VersioDocument" integer,
    "DataDocument" timestamp,
    "Id_Idioma" integer,
    "Id_Publicitat" integer,
    "Id_Projecte" integer,
    "Id_UsuariBloqueig" bigint,
    "Import" numeric(18,4),
    "ImportBase" numeric(18,4),
    "ImportBaseModificat" numeric(18,4),
    "ImportIVA" numeric(18,4),
    "ImportRetencio" numeric(18,4),
    "Retencio" numeric(18,4),
    "Descompte1" numeric(18,4),
    "Descompte2" numeric(18,4),
    "Descompte3" numeric(18,4),
    "DescompteA" numeric(18,4),
    "TexteDocument" text,
    "DataComptabilizat" timestamp
);
