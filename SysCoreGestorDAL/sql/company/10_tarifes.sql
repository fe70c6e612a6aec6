-- Price tariffs: sale or cost, a parent tariff, the default one, the way the price is calculated.
CREATE TABLE "Tarifes" (
    "Id_Tarifa" serial PRIMARY KEY,
    "Nom" text NOT NULL,
    "Descripcio" text,
    "Cost" boolean NOT NULL DEFAULT false,
    "TarifaPerDefecte" boolean NOT NULL DEFAULT false,
    "IvaInclos" boolean NOT NULL DEFAULT false,
    "Id_TarifaPare" integer,
    "Id_TipoCalculPreu" integer,
    "IncrementCost" numeric NOT NULL DEFAULT 0,
    "IncrementVenta" numeric NOT NULL DEFAULT 0
);

-- The cost tariff a sale tariff takes as parent: the tariff editor offers only cost tariffs as parents and
-- cannot make the first one itself, and the tariff list neither shows nor deletes cost tariffs.
INSERT INTO "Tarifes" ("Nom", "Cost") VALUES ('Coste', true);
