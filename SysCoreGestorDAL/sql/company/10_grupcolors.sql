-- Colour groups (the colours of each group are given per supplier: see 10_colors.sql).
CREATE TABLE "GrupColors" (
    "Id_GrupColors" serial PRIMARY KEY,
    "Nom" text NOT NULL,
    "Descripcio" text
);
