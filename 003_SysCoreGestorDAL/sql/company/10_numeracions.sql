-- Numbering series of documents and client/supplier cards: the next number is
-- "Lletres" || "Numeros" || "Numeracio" with the counter "Numeracio" moved on by one.
CREATE TABLE "Numeracions" (
    "Id_Numeracio" serial PRIMARY KEY,
    "Nom" text NOT NULL,
    "TipusDocument" smallint,
    "Lletres" text,
    "Numeros" text,
    "Numeracio" text
);
