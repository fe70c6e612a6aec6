-- Article families (a tree through Id_FamiliaPare), their tariffs and suppliers.
CREATE TABLE "Families" (
    "Id_Familia" bigserial PRIMARY KEY,
    "Id_FamiliaPare" bigint,
    "NomFamilia" text,
    "MinimAFacturar" numeric,
    "RecarrecEnergetic" numeric,
    "NumFulles" integer,
    "Alt" numeric,
    "Ample" numeric,
    "Profunditat" numeric,
    "GruixVidre" numeric,
    "Id_TipusIva" integer
);

CREATE TABLE "FamiliesProveidores" (
    "Id_FamiliaProveidor" bigserial PRIMARY KEY,
    "Id_Familia" bigint NOT NULL,
    "Id_Proveidor" bigint NOT NULL,
    "Id_Tarifa" integer,
    "DtoProveidor" numeric
);

CREATE TABLE "FamiliesTarifas" (
    "Id_FamiliaTarifa" bigserial PRIMARY KEY,
    "Id_Familia" bigint NOT NULL,
    "Id_Tarifa" integer NOT NULL,
    "DtoProp" numeric,
    "Diferencial" numeric,
    "RecargoCost" numeric
);

-- Articles, the suppliers that give them and the series each supplier gives them in.
CREATE TABLE "Articles" (
    "Id_Article" bigserial PRIMARY KEY,
    "Id_Familia" bigint,
    "Referencia" text,
    "Descripcio" text,
    "DescripcioPressupost" text,
    "Id_TipusMaterial" smallint,
    "Id_TipusCalcul" integer,
    "Id_Partida" integer,
    "Kg" numeric,
    "RecarrecEnergetic" numeric,
    "GruixVidre" numeric,
    "NumFulles" integer,
    "Id_TipusIva" integer,
    "Id_UsuariEmpresa" bigint,
    "DataCreacio" timestamp,
    "Imatge" text,
    "Alt" numeric,
    "Ample" numeric,
    "Profunditat" numeric
);

CREATE TABLE "ArticlesProveidors" (
    "Id_ArticleProveidor" bigserial PRIMARY KEY,
    "Id_Article" bigint NOT NULL,
    "Id_Proveidor" bigint NOT NULL,
    "PerDefecte" boolean NOT NULL DEFAULT false
);

CREATE TABLE "ArticlesProveidorsTarifes" (
    "Id_ArticleProveidorTarifa" bigserial PRIMARY KEY,
    "Id_ArticleProveidor" bigint NOT NULL
);

CREATE TABLE "ArticleProveidorSerie" (
    "Id_ArticleProveidorSerie" bigserial PRIMARY KEY,
    "Id_ArticleProveidor" bigint NOT NULL,
    "Id_Serie" integer,
    "Predeterminat" boolean NOT NULL DEFAULT false,
    "Imatge" text,
    "AmpleMinim" numeric,
    "AmpleMaxim" numeric,
    "AltMinim" numeric,
    "AltMaxim" numeric,
    "VidreMinim" numeric,
    "VidreMaxim" numeric,
    "DescompteAlt" numeric,
    "DescompteAmple" numeric,
    "MinimAFacturar" numeric,
    "PreuCost" numeric
);

CREATE TABLE "ArticlesIncrementsPreus" (
    "Id_ArticleIncrementPreu" bigserial PRIMARY KEY,
    "Id_ArticleProveidorSerie" bigint NOT NULL,
    "TipusIncrement" integer,
    "IncPto" numeric
);

CREATE TABLE "ArticlesFinals" (
    "Id_ArticleFinal" bigserial PRIMARY KEY,
    "Id_ArticleProveidorSerie" bigint NOT NULL,
    "Id_GrupColors" integer
);

-- Prices per tariff (articles without a table) and price tables by height (Files) and width (Columnes).
CREATE TABLE "ArticlesTarifes" (
    "Id_ArticleTarifa" bigserial PRIMARY KEY,
    "Id_Article" bigint NOT NULL,
    "Id_Tarifa" integer,
    "Id_Proveidor" bigint,
    "Id_Serie" integer,
    "Id_GrupColors" integer,
    "Id_GrupColorsBase" integer,
    "PrecioCost" numeric,
    "Dto" numeric
);

CREATE TABLE "ArticlesTarifesFinal" (
    "Id_ArticleTarifaFinal" bigserial PRIMARY KEY,
    "Id_ArticleTarifa" bigint NOT NULL,
    "Id_ArticleFinal" bigint NOT NULL
);

CREATE TABLE "Taules" (
    "Id_Taula" serial PRIMARY KEY,
    "Id_Article" bigint NOT NULL,
    "Id_Proveidor" bigint,
    "Id_Serie" integer,
    "Id_GrupColors" integer,
    "Id_GrupColorBase" integer,
    "Id_Tarifa" bigint,
    "Dto" numeric,
    "Diferencial" numeric,
    "PreuNet" boolean NOT NULL DEFAULT false
);

CREATE TABLE "TaulesFiles" (
    "Id_Fila" serial PRIMARY KEY,
    "Id_Taula" integer NOT NULL,
    "Fila" integer,
    "Valor" numeric
);

CREATE TABLE "TaulesColumnes" (
    "Id_Columna" serial PRIMARY KEY,
    "Id_Taula" integer NOT NULL,
    "Columna" integer,
    "Valor" numeric
);

CREATE TABLE "TaulesValorsTarifes" (
    "Id_TaulaValorTarifa" bigserial PRIMARY KEY,
    "Id_Fila" integer NOT NULL,
    "Id_Columna" integer NOT NULL,
    "Id_Tarifa" bigint,
    "PreuProveidor" numeric
);

-- Complex articles (an article made of parts, drawn in the wizard).
CREATE TABLE "ArticlesComplex" (
    "Id_ArticleComplex" bigserial PRIMARY KEY,
    "Id_Article" bigint,
    "ReferenciaArticle" text,
    "Descripcio" text,
    "Imatge" text,
    "Alt" numeric,
    "Ample" numeric,
    "Id_Color" integer,
    "Id_Proveidor" bigint,
    "Id_Serie" integer
);

CREATE TABLE "ArticlesComplexParts" (
    "Id_ArticleComplexPart" bigserial PRIMARY KEY,
    "Id_ArticleComplex" bigint NOT NULL,
    "Id_Article" bigint NOT NULL,
    "Referencia" text,
    "Descripcio" text,
    "Id_TipusCalcul" integer,
    "Id_TipusMaterial" smallint,
    "Ample" numeric,
    "Alt" numeric,
    "Quantitat" integer,
    "Id_Proveidor" bigint,
    "Id_Serie" integer,
    "Id_Color" integer
);

-- Translations of catalogue texts (article, series and colour descriptions, company texts).
CREATE TABLE "Traduccions" (
    "Id_Traduccio" uuid PRIMARY KEY,
    "Id_Element" bigint NOT NULL,
    "Idioma" text NOT NULL,
    "Taula" text NOT NULL,
    "Camp" text NOT NULL,
    "Traduccio" text
);
