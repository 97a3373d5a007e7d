/*
 * Drops and recreates the Entity Framework database whenever the model changes, then seeds it with
 * two folders whose fixed ids stay the same after each recreation.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.DAL.Data
{
    internal class DatabaseContextDataInitializer : DropCreateDatabaseIfModelChanges<DatabaseContext>
    {
        protected override void Seed(DatabaseContext context)
        {
            new List<Folder>
            {
                new Folder { FolderId = Guid.Parse("C2E73038-A16D-455C-A6B7-D47D117EB968"), Name = "Assay" },
                new Folder { FolderId = Guid.Parse("07C4B350-C5CF-4345-8C33-56F1280B5C6D"), Name = "Published" }
            }.ForEach(folder =>
            {
                context.Folders.Add(folder);
            });

            // Called once after both adds, so the two folders are committed together.
            context.SaveChanges();
        }
    }
}
