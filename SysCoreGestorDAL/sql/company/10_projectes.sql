-- Projects: the sales documents of a project name it in their Id_Projecte.
CREATE TABLE "Projectes" (
    "Id_Projecte" serial PRIMARY KEY,
    "Nom" text,
    "Descripcio" text,
    "DataInici" timestamp,
    "DataFin" timestamp
);
