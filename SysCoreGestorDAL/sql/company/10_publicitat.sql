-- Advertising sources (how a client came to know the company).
CREATE TABLE "Publicitat" (
    "Id_Publicitat" serial PRIMARY KEY,
    "Nom" text NOT NULL
);
