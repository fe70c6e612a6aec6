-- Documents (quotes, orders, delivery notes, invoices): the common header.
CREATE TABLE "Documents" (
    "Id_Document" bigserial PRIMARY KEY,
    "TipusDocument" integer NOT NULL,
    "NumeroDocument" text,
    "VersioDocument" integer,
    "DataDocument" timestamp,
    "DataComptabilizat" timestamp,
    "Id_Numeracio" integer,
    "Id_Idioma" integer,
    "Id_Publicitat" integer,
    "Id_UsuariBloqueig" bigint,
    "TexteDocument" text,
    "Descompte1" numeric,
    "Descompte2" numeric,
    "Descompte3" numeric,
    "DescompteA" numeric,
    "Retencio" numeric,
    "Import" numeric,
    "ImportBase" numeric,
    "ImportBaseModificat" numeric,
    "ImportIVA" numeric,
    "ImportRetencio" numeric
);
