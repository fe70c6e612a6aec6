-- Numbering series of documents and client/supplier cards: the next number given is
-- "Lletres" || "Numeros" || "Numeracio"; the counter "Numeracio" then moves on by one.
CREATE TABLE "Numeracions" (
    "Id_Numeracio" serial PRIMARY KEY,
    "Nom" text NOT NULL,
    "TipusDocument" smallint,
    "Lletres" text,
    "Numeros" text,
    "Numeracio" text
);
