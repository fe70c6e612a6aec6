-- Audit entries: logins ("Inici Sessió") and price changes of articles.
CREATE TABLE "Auditoria" (
    "Id_Auditoria" bigserial PRIMARY KEY,
    "DataAuditoria" timestamp NOT NULL DEFAULT now(),
    "TipusEvent" text NOT NULL,
    "Descripcio" text,
    "Id_Responsable" bigint,
    "Taula" text,
    "Camp" text,
    "Id_Article" bigint,
    "Id_ArticleTarifa" bigint,
    "Id_Taula" bigint,
    "Id_GrupColor" integer,
    "Id_GrupColorBase" integer,
    "Id_Proveidor" bigint,
    "Id_Serie" integer,
    "Id_Tarifa" integer,
    "ValorAnterior" text,
    "ValorNou" text,
    "Observacions" text
);
