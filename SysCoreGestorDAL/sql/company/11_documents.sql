-- Sales documents: quotes (an accepted quote is the order), delivery notes and invoices with their lines
-- and line contents, the invoice receipts and their payments; and the purchase documents' headers.

CREATE TABLE "PressupostosVenda" (
    "Id_PressupostVenda" bigserial PRIMARY KEY,
    "Id_Document" bigint,
    "Id_Client" bigint,
    "Id_Tarifa" integer,
    "Id_FormaPagament" integer,
    "Id_TipusIva" integer,
    "Id_Comercial1" bigint,
    "Id_Comercial2" bigint,
    "Referencia" text,
    "Urgent" boolean,
    "Tancat" boolean,
    "DataAcceptacio" timestamp,
    "DataCancelacio" timestamp,
    "DataCompres" timestamp,
    "DataConfirmacio" timestamp,
    "DataEntrega" timestamp,
    "DataEnviament" timestamp
);

CREATE TABLE "PressupostosVendaLinies" (
    "Id_PressupostVendaLinia" bigserial PRIMARY KEY,
    "Id_PressupostVenda" bigint,
    "Posicio" smallint,
    "Descripcio" text,
    "ReferenciaArticle" text,
    "Ubicacio" text,
    "Id_Article" bigint,
    "Id_Proveidor" bigint,
    "Id_Serie" integer,
    "Id_Color" integer,
    "Alt" numeric(18,4),
    "Ample" numeric(18,4),
    "Quantitat" numeric(18,4),
    "ImportUnitari" numeric(18,4),
    "ImportUnitariOriginal" numeric(18,4),
    "ImportCostOriginal" numeric(18,4),
    "ImportModel" numeric(18,4),
    "ImportModelOriginal" numeric(18,4),
    "ImportIva" numeric(18,4),
    "IvaPercentatge" numeric(18,4),
    "ImportDescompte" numeric(18,4),
    "ImportLinia" numeric(18,4),
    "DescompteLinia" numeric(18,4),
    "Descompte" numeric(18,4),
    "Imatge" text,
    "ImagenSource" bytea,
    "Wizard" boolean,
    "PreuCost" numeric(18,4),
    "PreuCostIvaInclos" numeric(18,4),
    "Alternativa" boolean,
    "Aprobad" boolean
);

CREATE TABLE "PressupostosVendaLiniesContent" (
    "Id_PressupostosVendaLiniesContent" bigserial PRIMARY KEY,
    "Id_PressupostVendaLinia" bigint,
    "Id_Article" bigint,
    "Id_Proveidor" bigint,
    "Id_Serie" integer,
    "Id_Color" integer,
    "Alt" numeric(18,4),
    "Ample" numeric(18,4),
    "Quantitat" integer,
    "Import" numeric(18,4),
    "ImportOriginal" numeric(18,4),
    "ImportCostOriginal" numeric(18,4),
    "ImportIva" numeric(18,4),
    "IvaPercentatge" numeric(18,4),
    "Referencia" text,
    "Descripcio" text,
    "Descompte" numeric(18,4),
    "PreuCost" numeric(18,4),
    "Id_TipusCalcul" integer,
    "Id_TipusMaterial" integer
);

CREATE TABLE "AlbaransVenda" (
    "Id_AlbaranVenda" bigserial PRIMARY KEY,
    "Id_Document" bigint,
    "Id_Client" bigint,
    "Id_Tarifa" integer,
    "Id_FormaPagament" integer,
    "Id_TipusIva" integer,
    "Id_Comercial1" bigint,
    "Id_Comercial2" bigint,
    "Referencia" text,
    "Urgent" boolean,
    "Tancat" boolean,
    "DataEntrega" timestamp
);

CREATE TABLE "AlbaransVendaLinies" (
    "Id_AlbaranVendaLinia" bigserial PRIMARY KEY,
    "Id_AlbaranVenda" bigint,
    "Id_ComandaVendaLinia" bigint,
    "Posicio" smallint,
    "Descripcio" text,
    "ReferenciaArticle" text,
    "Ubicacio" text,
    "Id_Article" bigint,
    "Id_Proveidor" bigint,
    "Id_Serie" integer,
    "Id_Color" integer,
    "Alt" numeric(18,4),
    "Ample" numeric(18,4),
    "Quantitat" numeric(18,4),
    "ImportUnitari" numeric(18,4),
    "ImportUnitariOriginal" numeric(18,4),
    "ImportCostOriginal" numeric(18,4),
    "ImportModel" numeric(18,4),
    "ImportModelOriginal" numeric(18,4),
    "ImportIva" numeric(18,4),
    "IvaPercentatge" numeric(18,4),
    "ImportDescompte" numeric(18,4),
    "ImportLinia" numeric(18,4),
    "DescompteLinia" numeric(18,4),
    "Descompte" numeric(18,4),
    "Imatge" text,
    "ImagenSource" bytea,
    "Wizard" boolean,
    "PreuCost" numeric(18,4),
    "PreuCostIvaInclos" numeric(18,4)
);

CREATE TABLE "AlbaransVendaLiniesContent" (
    "Id_AlbaranVendaLiniesContent" bigserial PRIMARY KEY,
    "Id_AlbaranVendaLinia" bigint,
    "Id_ComandaVendaLiniesContent" bigint,
    "Id_Article" bigint,
    "Id_Proveidor" bigint,
    "Id_Serie" integer,
    "Id_Color" integer,
    "Alt" numeric(18,4),
    "Ample" numeric(18,4),
    "Quantitat" integer,
    "Import" numeric(18,4),
    "ImportOriginal" numeric(18,4),
    "ImportCostOriginal" numeric(18,4),
    "ImportIva" numeric(18,4),
    "IvaPercentatge" numeric(18,4),
    "Referencia" text,
    "Descripcio" text,
    "Descompte" numeric(18,4),
    "PreuCost" numeric(18,4),
    "Id_TipusCalcul" integer,
    "Id_TipusMaterial" integer
);

CREATE TABLE "FacturesVenda" (
    "Id_FacturaVenda" bigserial PRIMARY KEY,
    "Id_Document" bigint,
    "Id_Client" bigint,
    "Id_Tarifa" integer,
    "Id_FormaPagament" integer,
    "Id_TipusIva" integer,
    "Id_Comercial1" bigint,
    "Id_Comercial2" bigint,
    "Referencia" text,
    "Urgent" boolean,
    "Tancat" boolean,
    "EstatFactura" integer,
    "DataFacturat" timestamp,
    "NomFiscal" text,
    "NomComercial" text,
    "DNI" text,
    "Domicili" text,
    "CP" text,
    "Poblacio" text,
    "Provincia" text,
    "Telefono1" text,
    "Mobil" text,
    "Email" text
);

CREATE TABLE "FacturesVendaLinies" (
    "Id_FacturaVendaLinia" bigserial PRIMARY KEY,
    "Id_FacturaVenda" bigint,
    "Id_AlbaranVendaLinia" bigint,
    "Id_PressupostosVendaLinia" bigint,
    "Posicio" smallint,
    "Descripcio" text,
    "ReferenciaArticle" text,
    "Ubicacio" text,
    "Id_Article" bigint,
    "Id_Proveidor" bigint,
    "Id_Serie" integer,
    "Id_Color" integer,
    "Alt" numeric(18,4),
    "Ample" numeric(18,4),
    "Quantitat" numeric(18,4),
    "ImportUnitari" numeric(18,4),
    "ImportUnitariOriginal" numeric(18,4),
    "ImportCostOriginal" numeric(18,4),
    "ImportModel" numeric(18,4),
    "ImportModelOriginal" numeric(18,4),
    "ImportIva" numeric(18,4),
    "IvaPercentatge" numeric(18,4),
    "ImportDescompte" numeric(18,4),
    "ImportLinia" numeric(18,4),
    "DescompteLinia" numeric(18,4),
    "Descompte" numeric(18,4),
    "Imatge" text,
    "ImagenSource" bytea,
    "Wizard" boolean,
    "PreuCost" numeric(18,4),
    "PreuCostIvaInclos" numeric(18,4)
);

CREATE TABLE "FacturesVendaLiniesContent" (
    "Id_FacturaVendaLiniesContent" bigserial PRIMARY KEY,
    "Id_FacturaVendaLinia" bigint,
    "Id_AlbaranVendaLiniesContent" bigint,
    "Id_PressupostosVendaLiniesContent" bigint,
    "Id_Article" bigint,
    "Id_Proveidor" bigint,
    "Id_Serie" integer,
    "Id_Color" integer,
    "Alt" numeric(18,4),
    "Ample" numeric(18,4),
    "Quantitat" integer,
    "Import" numeric(18,4),
    "ImportOriginal" numeric(18,4),
    "ImportCostOriginal" numeric(18,4),
    "ImportIva" numeric(18,4),
    "IvaPercentatge" numeric(18,4),
    "Referencia" text,
    "Descripcio" text,
    "Descompte" numeric(18,4),
    "PreuCost" numeric(18,4),
    "PreuCostIvaInclos" numeric(18,4),
    "Id_TipusCalcul" integer,
    "Id_TipusMaterial" integer
);

CREATE TABLE "Rebuts" (
    "Id_Rebut" bigserial PRIMARY KEY,
    "Id_Document" bigint,
    "CodiRebut" text,
    "DataGenerat" timestamp,
    "DataVenciment" timestamp,
    "DataPagat" timestamp,
    "EstatRebut" integer,
    "Import" numeric(18,4),
    "Id_BancEntitat" bigint
);

CREATE TABLE "RebutsPagaments" (
    "Id_RebutPagament" bigserial PRIMARY KEY,
    "Id_Rebut" bigint,
    "DataPagament" timestamp,
    "DataPagat" timestamp,
    "Import" numeric(18,4)
);

CREATE TABLE "AlbaransCompra" (
    "Id_AlbaraCompra" bigserial PRIMARY KEY,
    "Id_Document" bigint,
    "Id_Proveidor" bigint,
    "Id_Entitat" bigint
);

CREATE TABLE "ComandesCompra" (
    "Id_ComandaCompra" bigserial PRIMARY KEY,
    "Id_Document" bigint,
    "Id_Proveidor" bigint,
    "Id_Entitat" bigint
);

CREATE TABLE "FacturesCompra" (
    "Id_FacturaCompra" bigserial PRIMARY KEY,
    "Id_Document" bigint,
    "Id_Proveidor" bigint,
    "Id_Entitat" bigint,
    "EstatFactura" integer
);
