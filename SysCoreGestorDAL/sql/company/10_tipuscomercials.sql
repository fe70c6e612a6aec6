-- Sales-rep types.
CREATE TABLE "TipusComercials" (
    "Id_TipusComercial" serial PRIMARY KEY,
    "Nom" text NOT NULL
);
