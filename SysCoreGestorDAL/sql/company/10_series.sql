-- Profile series.
CREATE TABLE "Series" (
    "Id_Serie" serial PRIMARY KEY,
    "Nom" text NOT NULL,
    "Descripcio" text,
    "DescripcioPressupost" text
);
