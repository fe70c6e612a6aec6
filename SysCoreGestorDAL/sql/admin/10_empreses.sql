-- Companies, their configuration (the company database's connection string), users, groups and permissions.
CREATE TABLE "Empreses" (
    "Id_Empresa" bigserial PRIMARY KEY,
    "NomEmpresa" text NOT NULL,
    "Alias" text NOT NULL,
    "DataCreacio" timestamp NOT NULL DEFAULT now()
);

CREATE TABLE "EmpresesConf" (
    "Id_EmpresaConf" bigserial PRIMARY KEY,
    "Id_Empresa" bigint NOT NULL,
    "CadenaConexion" text,
    "EmpresaCentral" boolean NOT NULL DEFAULT false,
    "EsborrarDescripcio" boolean NOT NULL DEFAULT false,
    "Logo" bytea,
    "LOPD" text,
    "Preu0" boolean NOT NULL DEFAULT false,
    "TextPressupost" text,
    "TextComanda" text,
    "TextAlbara" text,
    "TextFactura" text,
    "RGBHeader" text,
    "RGBHeaderLine" text,
    "RGBFooter" text,
    "RGBFooterLine" text
);

CREATE TABLE "EmpresesClients" (
    "Id_EmpresaClient" bigserial PRIMARY KEY,
    "Id_Empresa" bigint NOT NULL,
    "Id_Client" bigint NOT NULL
);

CREATE TABLE "UsuarisEmpreses" (
    "Id_UsuariEmpresa" bigserial PRIMARY KEY,
    "Id_Empresa" bigint NOT NULL,
    "NomUsuari" text NOT NULL,
    "Login" text NOT NULL UNIQUE,
    "passwd" text NOT NULL,
    "Active" boolean NOT NULL DEFAULT true,
    "Logined" boolean NOT NULL DEFAULT false,
    "IdiomaAplicacio" text,
    "ImpressioPressupost" integer,
    "ImpressioComanda" integer,
    "ImpressioAlbara" integer,
    "ImpressioFactura" integer
);

CREATE TABLE "EmpresesUsuarisEntitats" (
    "Id_EmpresaUsuariEntitat" bigserial PRIMARY KEY,
    "Id_UsuariEmpresa" bigint NOT NULL,
    "Id_Entitat" bigint NOT NULL
);

CREATE TABLE "Grups" (
    "Id_Grup" serial PRIMARY KEY,
    "Nom" text NOT NULL
);

CREATE TABLE "UsuarisEmpresesGrups" (
    "Id_UsuariEmpresaGrup" bigserial PRIMARY KEY,
    "Id_UsuariEmpresa" bigint NOT NULL,
    "Id_Grup" integer NOT NULL
);

CREATE TABLE "Permisos" (
    "Id_Permiso" serial PRIMARY KEY,
    "CodiAccess" text NOT NULL,
    "Nom" text NOT NULL
);

CREATE TABLE "PermisosGrups" (
    "Id_PermisGrup" serial PRIMARY KEY,
    "Id_Grup" integer NOT NULL,
    "Id_Permiso" integer NOT NULL,
    "FullAccess" boolean NOT NULL DEFAULT false,
    "Access" boolean NOT NULL DEFAULT false,
    "Inserting" boolean NOT NULL DEFAULT false,
    "Updating" boolean NOT NULL DEFAULT false,
    "Selecting" boolean NOT NULL DEFAULT false,
    "Deleting" boolean NOT NULL DEFAULT false,
    "Locking" boolean NOT NULL DEFAULT false
);
