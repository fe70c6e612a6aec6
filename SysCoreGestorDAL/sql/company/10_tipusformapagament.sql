-- Payment-method types.
CREATE TABLE "TipusFormaPagament" (
    "Id_TipusFormaPagament" serial PRIMARY KEY,
    "Codi" text,
    "Descripcio" text,
    "Remesable" boolean
);
