-- Languages of clients and documents ("Codi": IETF tag such as ca-ES).
CREATE TABLE "Idiomes" (
    "Id_Idioma" serial PRIMARY KEY,
    "Codi" text NOT NULL,
    "Nom" text NOT NULL
);
