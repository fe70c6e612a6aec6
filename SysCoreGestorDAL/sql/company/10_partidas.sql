-- Budget chapters.
CREATE TABLE "Partidas" (
    "Id_Partida" serial PRIMARY KEY,
    "NomPartida" text NOT NULL
);
