-- Entities (clients, suppliers, sales reps, banks), their addresses and bank accounts; the tables of
-- each kind of entity. The suppliers' colour groups are in 10_colors.sql.
CREATE TABLE "Entitat" (
    "Id_Entitat" bigserial PRIMARY KEY,
    "NomFiscal" text,
    "NomComercial" text,
    "DNI" text,
    "WWW" text,
    "Observacions" text,
    "DataAlta" timestamp,
    "Imatge" bytea
);

CREATE TABLE "EntitatDireccio" (
    "Id_EntitatDireccio" bigserial PRIMARY KEY,
    "Id_Entitat" bigint NOT NULL,
    "Domicili" text,
    "CP" text,
    "Poblacio" text,
    "Provincia" text,
    "Comarca" text,
    "Telefono1" text,
    "Telefono2" text,
    "Mobil" text,
    "Fax" text,
    "Email" text,
    "CoordGoogle" text,
    "PerDefecte" boolean NOT NULL DEFAULT false,
    "TipoAdress" integer
);

CREATE TABLE "BancsEntitats" (
    "Id_BancEntitat" bigserial PRIMARY KEY,
    "Id_Entitat" bigint NOT NULL,
    "Id_Banc" integer,
    "BancCodi" text,
    "BancNomFiscal" text,
    "BancNomComercial" text,
    "Clau" text,
    "Oficina" text,
    "DC" text,
    "NumeroCompte" text,
    "IBAN" text,
    "SWIFT" text,
    "Domicili" text,
    "CP" text,
    "Poblacio" text,
    "Provincia" text,
    "Telefon" text,
    "Fax" text,
    "PerDefecte" boolean NOT NULL DEFAULT false
);

CREATE TABLE "Clients" (
    "Id_Client" bigserial PRIMARY KEY,
    "Id_Entitat" bigint NOT NULL,
    "CodiClient" text,
    "DataAlta" timestamp,
    "DescompteComercial1" numeric,
    "DescompteComercial2" numeric,
    "DescompteComercial3" numeric,
    "DescomptePP" numeric,
    "DiaPago1" smallint,
    "DiaPago2" smallint,
    "DiaPago3" smallint,
    "Id_Comercial1" bigint,
    "Id_Comercial2" bigint,
    "Id_FormaPagament" integer,
    "Id_Llenguatge" integer,
    "Id_Publicitat" integer,
    "Id_Tarifa" integer,
    "Id_TipusIva" integer,
    "Id_TipusClient" integer,
    "Retencio" numeric,
    "Retencio2" numeric,
    "TexteDocuments" text,
    "Bloquejat" boolean NOT NULL DEFAULT false,
    "DataBloqueig" timestamp,
    "MotiuBloqueig" text,
    "Comptabilitat" text,
    "Risc" numeric,
    "Anticipo" numeric
);

CREATE TABLE "ClientsArticles" (
    "Id_ClientArticle" bigserial PRIMARY KEY,
    "Id_Client" bigint NOT NULL,
    "Id_Article" bigint NOT NULL
);

CREATE TABLE "Proveidors" (
    "Id_Proveidor" bigserial PRIMARY KEY,
    "Id_Entitat" bigint NOT NULL,
    "CodiProveidor" text,
    "DataAlta" timestamp,
    "DiaPago1" smallint,
    "DiaPago2" smallint,
    "DiaPago3" smallint,
    "Id_Tarifa" integer,
    "Id_FormaPagament" integer,
    "Id_TipusIva" integer,
    "Descompte1" numeric,
    "Descompte2" numeric,
    "Descompte3" numeric,
    "DescomptePP" numeric,
    "Recarrec" numeric,
    "NumeroClient" text,
    "Comptabilitat" text
);

CREATE TABLE "Comercials" (
    "Id_Comercial" bigserial PRIMARY KEY,
    "Id_Entitat" bigint NOT NULL,
    "DataAlta" timestamp,
    "Id_TipusComercial" integer
);

CREATE TABLE "Bancs" (
    "Id_Banc" serial PRIMARY KEY,
    "Id_Entitat" bigint NOT NULL,
    "Codi" text
);
