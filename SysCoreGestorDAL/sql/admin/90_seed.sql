-- What a first start needs to log in: one (central) company whose configuration points at the company
-- database, the permissions the program asks for, one group holding P000000001 and one user in it.
-- The user logs in as admin / admin; its password is stored ciphered by Sys.CoreControls.CryptoSystem.
INSERT INTO "Empreses" ("NomEmpresa", "Alias") VALUES ('TelleZo', 'tellezo');

INSERT INTO "EmpresesConf" ("Id_Empresa", "CadenaConexion", "EmpresaCentral")
SELECT "Id_Empresa", 'Host=localhost;Port=5432;Database=tellezo;Username=tellezo;Password=tellezo', true
FROM "Empreses" WHERE "Alias" = 'tellezo';

INSERT INTO "Permisos" ("CodiAccess", "Nom") VALUES
    ('P000000001', 'Acceso completo al programa'),
    ('P000000002', 'Desbloqueo de usuarios'),
    ('P000000003', 'Acceso de consulta');

INSERT INTO "Grups" ("Nom") VALUES ('Administradores');

INSERT INTO "PermisosGrups" ("Id_Grup", "Id_Permiso", "FullAccess", "Access", "Inserting", "Updating", "Selecting", "Deleting", "Locking")
SELECT g."Id_Grup", p."Id_Permiso", true, true, true, true, true, true, false
FROM "Grups" g, "Permisos" p WHERE g."Nom" = 'Administradores' AND p."CodiAccess" = 'P000000001';

INSERT INTO "UsuarisEmpreses" ("Id_Empresa", "NomUsuari", "Login", "passwd", "Active", "Logined", "IdiomaAplicacio")
SELECT "Id_Empresa", 'Administrador', 'admin', 'J9IASEFNbptaEzQDLe/2lo6EM3ynMJyQXp4/AE4x8ZE=', true, false, 'es-ES'
FROM "Empreses" WHERE "Alias" = 'tellezo';

INSERT INTO "UsuarisEmpresesGrups" ("Id_UsuariEmpresa", "Id_Grup")
SELECT u."Id_UsuariEmpresa", g."Id_Grup" FROM "UsuarisEmpreses" u, "Grups" g WHERE u."Login" = 'admin' AND g."Nom" = 'Administradores';
