-- Client types.
CREATE TABLE "TipusClients" (
    "Id_TipusClient" serial PRIMARY KEY,
    "Nom" text NOT NULL
);
