-- Appointments of the agenda, one user each; Avis names the reminder chosen for it.
CREATE TABLE "Agenda" (
    "Id_Agenda" bigserial PRIMARY KEY,
    "Id_Usuari" bigint NOT NULL,
    "Assumpte" text NOT NULL DEFAULT '',
    "Descripcio" text,
    "Inici" timestamp NOT NULL,
    "Fi" timestamp NOT NULL,
    "TotElDia" boolean NOT NULL DEFAULT false,
    "Avis" text,
    "Categoria" text
);
