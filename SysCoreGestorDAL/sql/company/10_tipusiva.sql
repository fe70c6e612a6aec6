-- VAT types with their validity dates; a type that replaces an expired one names it.
CREATE TABLE "TipusIva" (
    "Id_TipusIva" serial PRIMARY KEY,
    "Nom" text NOT NULL,
    "Percentatge" numeric,
    "FechaInicio" timestamp,
    "FechaFin" timestamp,
    "Id_TipusIvaPrecedent" integer
);
