-- Payment methods and their instalments ("TantxCent": share of the amount, 1 = all of it).
CREATE TABLE "FormesPagaments" (
    "Id_FormaPagament" serial PRIMARY KEY,
    "Id_TipusFormaPagament" integer,
    "Codi" text,
    "NomFormaPagament" text,
    "DteFormaPagament" numeric,
    "DteAviatPagament" numeric,
    "Interessos" numeric,
    "ImpuestoMorocidad" numeric,
    "NumRebuts" integer,
    "EsCompra" boolean
);

CREATE TABLE "FormesPagamentsTerminis" (
    "Id_FormaPagamentTermini" serial PRIMARY KEY,
    "Id_FormaPagament" integer NOT NULL,
    "TantxCent" numeric,
    "Dies" integer
);
