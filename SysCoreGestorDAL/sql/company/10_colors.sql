-- Colours (one name each: the colour editor tells a refused save by the name), and the colours each
-- supplier gives in each colour group.
CREATE TABLE "Colors" (
    "Id_Color" serial PRIMARY KEY,
    "Nom" text NOT NULL UNIQUE,
    "Descripcio" text,
    "RGB" text,
    "Textura" text
);

CREATE TABLE "ProveidorsGrupsColors" (
    "Id_ProveidorsGrupsColors" bigserial PRIMARY KEY,
    "Id_Proveidor" bigint NOT NULL,
    "Id_GrupColors" integer NOT NULL
);

CREATE TABLE "RelacioGrupColorProveidorColor" (
    "Id_GrupColorProveidorColor" bigserial PRIMARY KEY,
    "Id_ProveidorsGrupsColors" bigint NOT NULL,
    "Id_Color" integer NOT NULL,
    "PerDefecte" boolean NOT NULL DEFAULT false
);
