/*
 * Attaches a file to an object id of the quote kind and reads it back under several names of that
 * same kind. It also shows that a different kind finds nothing, then deletes the file. Count
 * reflects whatever the last fill loaded.
 */
using Sys.CoreGestor.BLL.StoredFiles;
using Xunit;

namespace TelleZo.Tests.Documents
{
    public class StoredFileTests
    {
        public StoredFileTests()
        {
            TestDatabase.Ensure();
        }

        [Fact]
        public void AttachOpenAndDeleteAFileOfAQuote()
        {
            StoredFile gestor = new StoredFile();
            // The file is tied both to object id 900 and to the quote kind; the lookups below vary
            // only the kind.
            Assert.True(gestor.CreateNewMainObject(900, StoredFile.eTipoObjeto.PRESSUPOSTVENDA));
            gestor.FilaStoredFile.FileName = "plano.pdf";
            gestor.FilaStoredFile.SavedFile = new byte[] { 1, 2, 3 };
            Assert.True(gestor.Save());

            // The editor's other names for the kind of object find the same file; other objects do not.
            gestor.fillStoredFiles(900, StoredFile.eTipoObjeto.PressupostVenda);
            Assert.Equal(1, gestor.Count);
            Assert.Equal(new byte[] { 1, 2, 3 }, gestor.DataSet.StoredFiles[0].SavedFile);
            gestor.fillStoredFiles(900, StoredFile.eTipoObjeto.FACTURAVENDA);
            Assert.Equal(0, gestor.Count);

            gestor.fillStoredFiles(900, StoredFile.eTipoObjeto.PRESSUPOSTO_VENDA);
            // The deletion reaches the database through the Save that follows, and the refill then
            // finds no file.
            Assert.True(gestor.DeleteStoredFile(gestor.DataSet.StoredFiles[0].Id_File));
            Assert.True(gestor.Save());
            gestor.fillStoredFiles(900, StoredFile.eTipoObjeto.PRESSUPOSTVENDA);
            Assert.Equal(0, gestor.Count);
        }
    }
}
