-- Files attached to a document, client, supplier, sales rep, bank, project or article
-- (TipusObjecte: StoredFile.eTipoObjeto; Id_Objecte: the id of that object).

CREATE TABLE "StoredFiles" (
    "Id_File" bigserial PRIMARY KEY,
    "Id_Objecte" bigint,
    "TipusObjecte" integer,
    "FileName" text,
    "SavedFile" bytea
);
