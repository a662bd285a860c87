-- Dados iniciais: o usuário admin (senha "admin", troca obrigatória no primeiro login) e os seus acessos,
-- na empresa 1 e no módulo "RF", a todas as rotas de RouterConfig e aos botões de ação específica.
-- O id 1 do admin é o usuário das ações do sistema (AcaoSistemaIDUsuarioLogado/AcaoSistemaIDEmpresaLogado = 1).

INSERT INTO USUARIO (IDUSUARIO, LOGIN, SENHA, NOMECOMPLETO, EMAIL, SITUACAO, ALTSENHAPRXLOGIN)
VALUES (1, 'admin', '21232F297A57A5A743894A0E4A801FC3', 'Administrador Sistema', 'admin@localhost', 1, 1);

INSERT INTO ITEMACESSO (IDITEMACESSO, DESCRICAO, SEQUENCIA, SITUACAO, IDPERMISSAOPAI, URL, EXIBEMENU, TIPOOBJ, NOMEOBJ, SIGLAMODULO) VALUES
-- grupos do menu
( 1, 'Cadastros',                   1, 1, NULL, '',                      1, 0, NULL, 'RF'),
( 2, 'Movimentação',                2, 1, NULL, '',                      1, 0, NULL, 'RF'),
( 3, 'Consultas',                   3, 1, NULL, '',                      1, 0, NULL, 'RF'),
-- páginas fora do menu
(10, 'Início',                     10, 1, NULL, '/Home',                 0, 0, NULL, 'RF'),
(11, 'Login',                      11, 1, NULL, '/Login',                0, 0, NULL, 'RF'),
(12, 'Alterar Senha',              12, 1, NULL, '/AlterarSenha',         0, 0, NULL, 'RF'),
(13, 'Sessão Expirada',            13, 1, NULL, '/SessaoExpirada',       0, 0, NULL, 'RF'),
-- Cadastros
(20, 'Tipos de Agente',            20, 1, 1,    '/TipoAgente',           1, 1, NULL, 'RF'),
(21, 'Tipo de Agente',             21, 1, 1,    '/TipoAgente/Form',      0, 0, NULL, 'RF'),
(22, 'Agentes',                    22, 1, 1,    '/Agente',               1, 1, NULL, 'RF'),
(23, 'Agente',                     23, 1, 1,    '/Agente/Form',          0, 0, NULL, 'RF'),
(24, 'Configurações de Agentes',   24, 1, 1,    '/ConfigAgente',         1, 1, NULL, 'RF'),
(25, 'Configuração de Agente',     25, 1, 1,    '/ConfigAgente/Form',    0, 0, NULL, 'RF'),
(26, 'Usuários de Agentes',        26, 1, 1,    '/UsuarioAgente',        1, 1, NULL, 'RF'),
(27, 'Usuário de Agente',          27, 1, 1,    '/UsuarioAgente/Form',   0, 0, NULL, 'RF'),
(28, 'Dispositivos',               28, 1, 1,    '/Dispositivo',          1, 1, NULL, 'RF'),
(29, 'Dispositivo',                29, 1, 1,    '/Dispositivo/Form',     0, 0, NULL, 'RF'),
-- Movimentação
(30, 'Caixas',                     30, 1, 2,    '/Caixa',                1, 1, NULL, 'RF'),
(31, 'Conta Corrente',             31, 1, 2,    '/Movimento',            1, 1, NULL, 'RF'),
(32, 'Conciliação',                32, 1, 2,    '/Conciliacao',          1, 1, NULL, 'RF'),
(33, 'Reembolso de Transação',     33, 1, 2,    '/ReembolsoTransacaoCT', 0, 0, NULL, 'RF'),
-- Consultas
(40, 'Transações',                 40, 1, 3,    '/TransacaoCT',          1, 1, NULL, 'RF'),
(41, 'Títulos',                    41, 1, 3,    '/Titulo',               1, 1, NULL, 'RF'),
(42, 'Dashboard de Dispositivos',  42, 1, 3,    '/DashboardDispositivos', 1, 1, NULL, 'RF'),
-- botões de ação específica, na página onde aparecem
(50, 'Imprimir',                   50, 1, 40,   '/TransacaoCT',          0, 2, 'btnImprimir',       'RF'),
(51, 'Visualizar TEF',             51, 1, 40,   '/TransacaoCT',          0, 2, 'btnVisualizarTef',  'RF'),
(52, 'Reembolsar',                 52, 1, 40,   '/TransacaoCT',          0, 2, 'btnReembolsar',     'RF'),
(53, 'Imprimir',                   53, 1, 30,   '/Caixa',                0, 2, 'btnImprimir',       'RF'),
(54, 'Imprimir',                   54, 1, 41,   '/Titulo',               0, 2, 'btnImprimir',       'RF'),
(55, 'Imprimir',                   55, 1, 31,   '/Movimento',            0, 2, 'btnImprimir',       'RF'),
(56, 'Imprimir',                   56, 1, 32,   '/Conciliacao',          0, 2, 'btnImprimir',       'RF'),
(57, 'Redefinir Senha',            57, 1, 26,   '/UsuarioAgente',        0, 2, 'btnRedefinirSenha', 'RF');

INSERT INTO USUARIOACESSO (IDEMPRESA, IDUSUARIO, IDITEMACESSO, PERMITEVIS, PERMITEINC, PERMITEALT, PERMITEEXC)
SELECT 1, 1, IDITEMACESSO, 1, 1, 1, 1 FROM ITEMACESSO;
